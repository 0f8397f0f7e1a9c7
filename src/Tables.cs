/// <summary>
/// TableManager加载的配置表
/// </summary>
public enum Tables
{
    Car,
    Color,
    CarUnlock,
    Skin,
    Task,
    PlayerAttribute,
    EnemyAttribute,
    Texture,
    Body
}
