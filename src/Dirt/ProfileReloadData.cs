/*
 * Carries one profile reload: the server data, a reset flag read by loaders, and two lists of
 * change dictionaries. Clear empties only the lists and leaves reset and profileData as they are.
 */
using System.Collections.Generic;

namespace Vellatix.Dirt {
    public class ProfileReloadData {
        public bool reset;
        public readonly ServerProfileData profileData;
        public readonly List<IDictionary<string, object>> customChangesList = new List<IDictionary<string, object>>();
        public readonly List<IDictionary<string, object>> profileChangesList = new List<IDictionary<string, object>>();

        public ProfileReloadData(ServerProfileData profileData) {
            this.profileData = profileData;
        }

        public void Clear() {
            customChangesList.Clear();
            profileChangesList.Clear();
        }
    }
}
