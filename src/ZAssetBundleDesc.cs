/*
 * Static table that maps resource paths to bundle names, each marked as remote or local.
 */
using System.Collections.Generic;
using UnityEngine;

//just for editor
public class ZAssetBundleDesc 
{
    public string path;
    /// <summary>
    /// Bundle name paired with the path, and each name differs in the table below.
    /// </summary>
    public string bundle;
    public bool isRemote;// remote or localpath
    /// <summary>
    /// Six entries: room1, Story/begin and Sound are local, and room2 to room4 are remote. The $
    /// strings hold no placeholders, so each path is a plain literal.
    /// </summary>
    public static List<ZAssetBundleDesc> descs = new List<ZAssetBundleDesc>
    {
        new ZAssetBundleDesc
        {
            path = $"Rooms/room1",
            bundle = "room1",
            isRemote = false,
        },
        new ZAssetBundleDesc
        {
            path = $"Rooms/room2",
            bundle = "room2",
            isRemote = true,
        },  
        new ZAssetBundleDesc
        {
            path = $"Rooms/room3",
            bundle = "room3",
            isRemote = true,
        },
        new ZAssetBundleDesc
        {
            path = $"Rooms/room4",
            bundle = "room4",
            isRemote = true,
        },
        new ZAssetBundleDesc
        {
            path = $"Story/begin",
            bundle = "story_begin",
            isRemote = false,
        },
        new ZAssetBundleDesc
        {
            path = $"Sound",
            bundle = "sound",
            isRemote = false,
        },        
    };
}  
