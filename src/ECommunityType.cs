/// <summary>
/// The game's community pages, one item each in the community dialog.
/// </summary>
public enum ECommunityType
{
    Facebook,
    Twitter,
    Instagra
}
