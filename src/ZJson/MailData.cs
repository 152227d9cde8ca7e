/*
 * Converts mail attachment data between a JSONObject and two fields: a list of item rewards and an
 * "extra" object carried through unchanged. ReadJson expects an object whose "rewards" array holds
 * objects with "id" and "count". WriteJson produces the same shape, so the output of one can be
 * fed to the other.
 */
using System.Collections.Generic;

namespace ZJson
{
    /// <summary>
    /// 邮件奖励物品数据
    /// </summary>
    [System.Serializable]
    public class MailDataReward
    {
        public int itemId;
        public int itemCount;
    }

    /// <summary>
    /// 邮件附件（额外数据）
    /// </summary>
    [System.Serializable]
    public class MailData
    {
        public List<MailDataReward> rewards;
        public JSONObject extra;

        public void ReadJson(JSONObject json)
        {
            // Both fields are reset before the input is checked, so null or non-object JSON yields
            // an empty list and an empty object instead of leftover values.
            rewards = new List<MailDataReward>();
            extra = JSONObject.Create(JSONObject.Type.OBJECT);

            if (json == null || !json.IsObject) return;

            JSONObject rewardsJson = json.GetField("rewards");
            if (rewardsJson != null && rewardsJson.IsArray)
            {
                for (int i = 0; i < rewardsJson.Count; ++i)
                {
                    var js = rewardsJson[i];
                    MailDataReward reward = new MailDataReward();
                    // A reward entry with no "id" or "count" gets 0 for that value.
                    js.GetField(out reward.itemId, "id", 0);
                    js.GetField(out reward.itemCount, "count", 0);
                    rewards.Add(reward);
                }
            }
            // Replaces the empty default object set at the top with whatever GetField returns for
            // "extra".
            extra = json.GetField("extra");
        }

        public JSONObject WriteJson()
        {
            var jsonData = new JSONObject(JSONObject.Type.OBJECT);
            // A null or empty list writes no "rewards" key, and ReadJson turns that back into an
            // empty list.
            if (rewards != null && rewards.Count > 0)
            {
                var rewardsJson = new JSONObject(JSONObject.Type.ARRAY);
                for (int i = 0; i < rewards.Count; i++)
                {
                    MailDataReward itemData = rewards[i];
                    var rewardData = new JSONObject(JSONObject.Type.OBJECT);
                    rewardData.SetField("id", (long)itemData.itemId);
                    rewardData.SetField("count", (long)itemData.itemCount);
                    rewardsJson.Add(rewardData);
                }
                jsonData.SetField("rewards", rewardsJson);
            }
            jsonData.SetField("extra", extra);
            return jsonData;
        }
    }
}
