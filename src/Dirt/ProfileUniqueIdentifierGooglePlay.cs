/*
 * Returns a lasting player identifier. It first tries the stored UDID, then the persistent-data
 * file, then PlayerPrefs, and finally Genereate. If the value came from any step after the first,
 * it is written to PlayerPrefs and to both file stores, so later calls find it at the first step.
 */
using Vellatix;
using UnityEngine;

namespace Vellatix.Dirt
{
    public class ProfileUniqueIdentifierGooglePlay : ProfileUniqueIdentifier
    {
        public string prefsKey;
        public string fileKey;

        public override string GetIdentifier()
        {
            var needSave = false;

            var id = LoadFromFile();
            if (string.IsNullOrEmpty(id))
            {
                id = PlayerPrefs.GetString(prefsKey, null);
                needSave = true;
            }
            if (string.IsNullOrEmpty(id))
            {
                id = Genereate();
                needSave = true;
            }

            // needSave stays false only when LoadFromFile already returned a value, and each
            // fallback sets it.
            if (needSave)
            {
                PlayerPrefs.SetString(prefsKey, id);
                PlayerPrefs.Save();
                SaveToFile(id);
            }

            return id;
        }

        public override string GetDefaultName()
        {
            Debug.Log("Default user name: " + VellatixCommonWrapper.GetUserName());
            return VellatixCommonWrapper.GetUserName();
        }
        
        private string LoadFromFile()
        {
            var udid = VellatixCommonWrapper.GetUserUDID();
            if (string.IsNullOrEmpty(udid))
            {
                udid = VellatixCommonWrapper.GetStringFromPersistentDataPath(fileKey);
            }
            return udid;	
        }
		
        private void SaveToFile(string id)
        {
            VellatixCommonWrapper.SetUserUDID(id);
            VellatixCommonWrapper.SetStringToPersistentDataPath(fileKey, id);
        }
    }
}
