/*
 * Asset download states INIT, LOADING, DONE and ERROR, with int values 0 to 3.
 */
using UnityEngine;
using UnityEngine.Networking;

namespace ZAssetLoader
{
    public enum DownloadState : int { INIT, LOADING, DONE, ERROR }
}
