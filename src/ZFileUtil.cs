using System.IO;

/// <summary>
/// File helpers for what the game writes under its data folder.
/// </summary>
public static class ZFileUtil
{
    /// <summary>
    /// Writes the bytes, making the folder first when it is missing.
    /// </summary>
    public static void SaveFile(string path, byte[] data)
    {
        var dir = Path.GetDirectoryName(path);
        if (!string.IsNullOrEmpty(dir))
        {
            Directory.CreateDirectory(dir);
        }
        File.WriteAllBytes(path, data);
    }
}
