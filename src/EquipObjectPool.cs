/// <summary>
/// A separate subclass, so its current and pooled objects stay apart from the other pools.
/// </summary>
public class EquipObjectPool : ObjectPool<EquipObjectPool>
{
}
