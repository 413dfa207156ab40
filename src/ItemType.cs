/// <summary>
/// Item kinds. The values name the item sprites, "Sprite/Item/{value}_{frame}".
/// </summary>
public enum ItemType
{
    Slow,
    Shield,
    Missile,
    ChangeToCoin,
    AllKill,
    MachineGun
}
