/*
 * Holds a friend's id, name and picture, and converts them to and from a flat JSON object with the
 * keys id, name and picture. FriendInfo derives from it and extends both conversions.
 */
namespace ZSocial
{
    public class FriendInfoBase
    {
        private const string KEY_ID = "id";
        private const string KEY_NAME = "name";
        private const string KEY_PICTURE = "picture";

        private string _id;
        private string _name;
        private string _picture;

        public FriendInfoBase(string theId, string theName, string thePicture)
        {
            _id = theId;
            _name = theName;
            _picture = thePicture;
        }

        public string id
        {
            get
            {
                return _id;
            }

            set
            {
                // The id and picture setters ignore null, so once set these values can't be
                // cleared through them. The name setter and the constructor accept null.
                if (value != null)
                {
                    _id = value;
                }
            }
        }

        public string name
        {
            get
            {
                // The display name goes through ZSocialLogicBase.GetNameDescription; toJson stores
                // the raw value.
                return ZSocialLogicBase.GetNameDescription(_name);
            }

            set
            {
                _name = value;
            }
        }


        public string picture
        {
            get
            {
                return _picture;
            }

            set
            {
                if (value != null)
                {
                    _picture = value;
                }
            }
        }

        public virtual JSONObject toJson()
        {
            JSONObject theJsonObject = JSONObject.Create(JSONObject.Type.OBJECT);
            theJsonObject.SetField(KEY_ID, _id);
            theJsonObject.SetField(KEY_NAME, _name);
            theJsonObject.SetField(KEY_PICTURE, _picture);
            return theJsonObject;
        }

        public virtual void fromJson(JSONObject json)
        {
            if (json == null)
            {
                return;
            }

            // Writes the fields directly rather than through the setters, so the setters' null
            // checks don't apply here.
            json.GetField(ref _id, KEY_ID, null);
            json.GetField(ref _name, KEY_NAME, null);
            json.GetField(ref _picture, KEY_PICTURE, null);
        }
    }

}
