/*
 * Opens the social login menu of one configured platform when the profile quest system starts the
 * custom action for a matching quest type. While enabled, it listens to
 * ProfileQuests.startCustomQuestAction. The handler compares quest types by reference and calls
 * StartLogin, which can also be called directly. The login is skipped when the platform is not
 * found, is not initialized, or is already logged in.
 */
using UnityEngine;
using Vellatix.Dirt;
using Vellatix.Social;

namespace Vellatix.Dirt.CustomActions {
    /// <summary>
    /// Simple custom login action. Fires login chose dialog
    /// when quest events fired.
    /// </summary>
    public class QuestCustomActionSocialLogin: MonoBehaviour {
        /// <summary>
        /// Info about social platform plugin.
        /// </summary>
        [NotNullField]
        public SocialPlatformInfo platformInfo;

        /// <summary>
        /// Quest type to handle login event.
        /// </summary>
        [NotNullField]
        public QuestTypeInfo questTypeInfo = null;


        private void OnEnable() {
            ProfileQuests.startCustomQuestAction += this.OnStartCustomQuestAction;
        }

        private void OnDisable() {
            ProfileQuests.startCustomQuestAction -= this.OnStartCustomQuestAction;
        }

        private void OnStartCustomQuestAction(QuestTypeInfo questTypeInfo) {
            // Other quest types are ignored, so several of these components, each set to a
            // different quest type, can listen at the same time.
            if(this.questTypeInfo == questTypeInfo) {
                this.StartLogin();
            }
        }

        public void StartLogin() {
            SocialBase social = SocialPlatforms.GetSocial(this.platformInfo);

            // Skip login if platform was not found.
            if(social == null) {
                return;
            }

            // Skip login if platform was not initialized.
            if(!social.isInitialized) {
                return;
            }

            if(social.isLoggedIn) {
                return;
            }

            // This is reached only for a platform that was found, is initialized and is logged
            // out.
            SocialMenu menu = SocialPlatforms.GetSocialComponent<SocialMenu>(this.platformInfo);
            menu.Login();
        }
    }
}
