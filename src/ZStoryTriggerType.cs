/// <summary>
/// What starts a story; each value is the story table's trigger column.
/// </summary>
public enum ZStoryTriggerType
{
    GameToHome = 1,
    RenameFteDone = 2,
    CoinChange = 3,
    FteDone = 4,
    NewRoomUnlocked = 5,
    FirstFurnitureSetInFurnitureGroup = 6,
    BeautyChange = 7,
    FurnitureGroupUnlocked = 9,
}
