/*
 * Holds a social profile's id, name, link, gender, locale, email and picture as strings in memory,
 * with no JSON conversion of its own. Every field starts as an empty string.
 */
namespace ZSocial
{
    public class UserInfo
    {
        private string _id;
        private string _name;
        private string _link;
        private string _gender;
        private string _locale;
        private string _email;
        private string _picture;

        public UserInfo()
        {
            _id = string.Empty;
            _name = string.Empty;
            _link = string.Empty;
            _gender = string.Empty;
            _locale = string.Empty;
            _email = string.Empty;
            _picture = string.Empty;
        }

        public string id
        {
            get
            {
                return _id;
            }

            // Null assignments are dropped and the previous value is kept. The same pattern
            // repeats in link, gender, locale, email and picture, so those fields are never null.
            set
            {
                if (value != null)
                {
                    _id = value;
                }
            }
        }

        /// <summary>
        /// Exposes the stored name unchanged, unlike name and GetLimitedLengthName, which both pass
        /// it through ZSocialLogicBase.GetNameDescription.
        /// </summary>
        public string originalName
        {
            get
            {
                return _name;
            }
        }

        /// <summary>
        /// Passes len to the two-argument GetNameDescription; the name property uses the
        /// one-argument form.
        /// </summary>
        public string GetLimitedLengthName(int len)
        {
            return ZSocialLogicBase.GetNameDescription(_name, len);
        }

        public string name
        {
            get
            {
                return ZSocialLogicBase.GetNameDescription(_name);
            }

            // Accepts null, unlike the other setters; originalName then returns null.
            set
            {
                _name = value;
            }
        }

        public string link
        {
            get
            {
                return _link;
            }

            set
            {
                if (value != null)
                {
                    _link = value;
                }
            }
        }

        public string gender
        {
            get
            {
                return _gender;
            }

            set
            {
                if (value != null)
                {
                    _gender = value;
                }
            }
        }

        public string locale
        {
            get
            {
                return _locale;
            }

            set
            {
                if (value != null)
                {
                    _locale = value;
                }
            }
        }

        public string email
        {
            get
            {
                return _email;
            }

            set
            {
                if (value != null)
                {
                    _email = value;
                }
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
    }

}
