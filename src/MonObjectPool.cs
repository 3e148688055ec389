/// <summary>
/// Adds no members of its own; it is ObjectPool with itself as the type argument.
/// </summary>
public class MonObjectPool : ObjectPool<MonObjectPool>
{
}
