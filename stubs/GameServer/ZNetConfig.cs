// Stand-in for the game's network settings (ZNetConfig): where its server is and which app asks.
// The game's server is not rebuilt; its stand-in (ZHttp) keeps its store in a folder on this
// machine: the setting GAME_SERVER_PATH, or a folder "Server" beside the program.
using System;
using System.IO;
using UnityEngine;

public class ZNetConfig
{
    public static readonly ZNetConfig Instance = new ZNetConfig();

    /// <summary>The server's folder: GAME_SERVER_PATH, or Server beside the program.</summary>
    public static string ServerPath
    {
        get
        {
            var path = Environment.GetEnvironmentVariable("GAME_SERVER_PATH");
            return string.IsNullOrEmpty(path) ? Path.Combine(AppContext.BaseDirectory, "Server") : path;
        }
    }

    /// <summary>The server's address: its folder as a file URL.</summary>
    public static string ZHttpHost
    {
        get { return new Uri(Path.GetFullPath(ServerPath)).AbsoluteUri.TrimEnd('/'); }
    }

    public string eNetAppBundleId = Application.identifier;
    public string eNetAppVerionName = Application.version;
}
