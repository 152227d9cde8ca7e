/// <summary>
/// What the game does about the network in one of ZNetworkLogic's environments.
/// </summary>
public interface INetworkStateHandler
{
}
