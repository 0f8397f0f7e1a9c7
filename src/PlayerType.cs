public enum PlayerType
{
    Player,
    Enemy
}
