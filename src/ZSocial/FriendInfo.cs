/*
 * Extends the base friend record with game-side data (game user name and id, level, and the newest
 * room's beauty value, house id and room id) plus a heart flag. toJson and fromJson call the base
 * first, then write or read the extra fields under the keys below. The heart flag is never
 * serialized.
 */
namespace ZSocial
{
    public class FriendInfo : FriendInfoBase
    {
        private const string KEY_GAME_USER_NAME = "gameUserName";
        private const string KEY_GAME_USER_ID = "gameUserId";
        private const string KEY_LEVAL = "level";
        private const string KEY_NEWEST_ROOM_BEAUTY_VALUE = "newestRoomBeautyValue";
		private const string KEY_NEWEST_HOUSE_ID = "newestHouseId";
		private const string KEY_NEWEST_ROOM_ID = "newestRoomId";
		
        private string m_gameUserName;
        private string m_gameUserId;
        /// <summary>
        /// Numeric fields default to -1 until they are set or read from JSON.
        /// </summary>
        private int m_level = -1;
        private int m_newestRoomBeautyValue = -1;
		private int m_newestHouseId = -1;
		private int m_newestRoomId = -1;
        private bool m_shouldSendMeHeart = false;

        public FriendInfo(string theId, string theName, string thePicture) : base(theId, theName, thePicture)
        {

        }

        /// <summary>
        /// Passes nulls to the base; Friends.load uses this constructor before filling the object
        /// through fromJson.
        /// </summary>
        public FriendInfo() : base(null, null, null)
        {

        }

        public string gameUserName
        {
            get
            {
                // Returns the stored name passed through ZSocialLogicBase.GetNameDescription,
                // while toJson writes the raw field, so the serialized value is the unprocessed
                // name.
                return ZSocialLogicBase.GetNameDescription(m_gameUserName);
            }

            set
            {
                m_gameUserName = value;
            }
        }

        public string gameUserId
        {
            get
            {
                return m_gameUserId;
            }

            set
            {
                m_gameUserId = value;
            }
        }

        public int level
        {
            get
            {
                return m_level;
            }

            set
            {
                m_level = value;
            }
        }

        public int newestRoomBeautyValue
        {
            get
            {
                return m_newestRoomBeautyValue;
            }

            set
            {
                m_newestRoomBeautyValue = value;
            }
        }
		
		public int newestHouseId
		{
			get
			{
				return m_newestHouseId;
			}
			
			set
			{
				m_newestHouseId = value;
			}
		}
		
		public int newestRoomId
		{
			get
			{
				return m_newestRoomId;
			}
			
			set
			{
				m_newestRoomId = value;
			}
		}
		
        public bool shouldSendMeHeart
        {
            get
            {
                return m_shouldSendMeHeart;
            }

            set
            {
                m_shouldSendMeHeart = value;
            }
        }

        /// <summary>
        /// Starts from the base object, so id, name and picture sit beside the game fields in one
        /// flat JSON object.
        /// </summary>
        public override JSONObject toJson()
        {
            JSONObject theJsonObject = base.toJson();
            theJsonObject.SetField(KEY_GAME_USER_NAME, m_gameUserName);
            theJsonObject.SetField(KEY_GAME_USER_ID, m_gameUserId);
            theJsonObject.SetField(KEY_LEVAL, m_level);
            theJsonObject.SetField(KEY_NEWEST_ROOM_BEAUTY_VALUE, m_newestRoomBeautyValue);
            theJsonObject.SetField(KEY_NEWEST_HOUSE_ID, m_newestHouseId);
            theJsonObject.SetField(KEY_NEWEST_ROOM_ID, m_newestRoomId);
            return theJsonObject;
        }
		
        public override void fromJson(JSONObject json)
        {
            // A null argument leaves every field untouched, including the base ones, because the
            // base call comes after this check.
            if (json == null)
            {
                return;
            }

            base.fromJson(json);

            json.GetField(ref m_gameUserName, KEY_GAME_USER_NAME, null);
            json.GetField(ref m_gameUserId, KEY_GAME_USER_ID, null);
            json.GetField(ref m_level, KEY_LEVAL, null);
            json.GetField(ref m_newestRoomBeautyValue, KEY_NEWEST_ROOM_BEAUTY_VALUE, null);
            json.GetField(ref m_newestHouseId, KEY_NEWEST_HOUSE_ID, null);
            json.GetField(ref m_newestRoomId, KEY_NEWEST_ROOM_ID, null);
        }
    }

}
