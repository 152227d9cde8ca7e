using UnityEngine;

/// <summary>
/// OTA 配置信息
/// </summary>
public static class ZOTAConfig
{
    /// <summary>
    /// OTA 版本信息
    /// </summary>
    public const int OTAVersion = 31;

    /// <summary>
    /// 当前版本的 OTA 版本信息
    /// 初始化为 Resources/OTAVersion 文件所包含的 OTA 版本信息
    /// 若无 Resources/OTAVersion 文件, 则设置为 0, OTA 检测无效
    /// </summary>
    public static int otaVersion;

    /// <summary>
    /// 平台告知AssetBundle服务器, 为安卓平台
    /// </summary>
    public const string kPlatform = ("android");

    /// <summary>
    /// 是否支持热更新?
    /// true: 热更 false: 不热更
    /// </summary>
    public static readonly bool useOTA = true;

    /// <summary>
    /// OTA 服务器地址
    /// </summary>
    public static readonly string OTAServer = string.Empty;
}
