/// <summary>
/// The sounds of buttons and dialogs; each value is the id of its row in the audio table.
/// </summary>
public enum ButtonSound
{
    None = 0,
    Button = 1,
    Open = 2,
    Close = 3,
}

/// <summary>
/// Where audio is used, so each part's clips can be loaded ahead.
/// </summary>
public enum WhereAudioPlay
{
    Commom,
    Lobby,
    Game,
}
