/*
 * Serializable record of a user's ids, creation, update and server times and a per-key version
 * map; it holds data only and has no behavior.
 */
using System.Collections.Generic;

namespace ZJson
{
    /// <summary>
    /// 用户信息
    /// </summary>
    [System.Serializable]
    public class User
    {
        public string Uid;                                   // 用户ID
        public string SocialID;                              // 社交ID
        public string DeviceID;                              // 设备ID
        public long CreateTime;                              // 创建时间
        public long UpdateTime;                              // 上次更新时间
        public long ServerTime;
        public Dictionary<string, long> VerMap;              // 关联数据的版本  
    }
}
