/// <summary>
/// Where shared links point: SHARE_URL/VERSION/APP_ID/lang. Blank here, like the server
/// addresses in ZGameConfig.
/// </summary>
public static class ZTableGameShareConfig
{
	public static string SHARE_URL = string.Empty;
	public static string VERSION = "1";
	public static string APP_ID = string.Empty;
}
