/*
 * Serializable pair of a user id and its data as raw JSON.
 */
namespace ZJson
{
    [System.Serializable]
    public class UserBrief
    {
        public string Uid;             // Uid
        public JSONObject Data;         // 数据信息
    }
}
