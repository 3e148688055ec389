/// <summary>
/// Pool singleton reached through current; GameManager fetches and returns its effects and hammers
/// here.
/// </summary>
public class CObjectPool : ObjectPool<CObjectPool>
{
}
