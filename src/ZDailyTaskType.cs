/// <summary>
/// The kinds of daily quests; each value is the daily_quest table's type column.
/// </summary>
public enum ZDailyTaskType
{
    ChanllengeNLevels = 1,
    PassNLevels = 2,
    CombineElementsNTimes = 3,
    UsePreBoosterNTimes = 4,
    UseInGameBoosterNTimes = 5,
    CostNCoins = 6,
    CostNDiamonds = 7,
    SendNEnergies = 8,
    MonthlySignIn = 9,
}
