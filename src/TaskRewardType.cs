public enum TaskRewardType
{
    RewardCar,
    RewardDiamound
}
