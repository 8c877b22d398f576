/*
 * Short user record decoded from server JSON and exposed read-only through IUserData. Decode is
 * virtual so UserDataDetails can add its own fields after these.
 */
using System.Collections.Generic;
using Vellatix;
using Vellatix.Json;

namespace Vellatix.Dirt
{
    public class UserData : IUserData, IJsonDecoding
    {
        private string _id;
        private string _name;
        private AvatarInfo _avatar;
        private CountryInfo _country;
        private int _rating;
        private string _clanId;
        private string _avatarUrl;

        public string id { get { return _id; } }
        public string name { get { return _name; } }
        public AvatarInfo avatar { get { return _avatar; } }
        public string avatarUrl { get { return _avatarUrl; } }
        public CountryInfo country { get { return _country; } }
        public int rating { get { return _rating; } }
        public string clanId { get { return _clanId; } }

        public virtual void Decode(IDictionary<string, object> jsonObject)
        {
            _id = jsonObject.GetString("id");
            _name = jsonObject.GetString("name");

            // The avatar is derived from the decoded id rather than read from JSON, so _id has to
            // be assigned before this line.
            _avatar = AvatarInfoUtils.GetAvatarById(id);
            _avatarUrl = jsonObject.GetString("avatarUrl");
            // The second argument, the CountryInfo DB item "XX", is the fallback value passed to
            // GetDBItem.
            _country = jsonObject.GetDBItem<CountryInfo>("country", DB.GetItem<CountryInfo>("XX"));
            _rating = jsonObject.GetInt32("rating");
            _clanId = jsonObject.GetString("clanId");
        }
    }
}
