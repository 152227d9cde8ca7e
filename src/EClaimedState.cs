/// <summary>
/// A level-chest card: not yet picked, picked and opening, waiting while another card is opened,
/// or claimed.
/// </summary>
public enum EClaimedState
{
    NotClaimed,
    OpenClaimed,
    WaitClaimed,
    Claimed,
}
