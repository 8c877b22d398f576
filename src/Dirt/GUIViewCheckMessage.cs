/*
 * Checks a bool property, optionally inverted, and either sends the configured messages or shows a
 * helper text looked up by key.
 */
using UnityEngine;


namespace Vellatix.Dirt
{
	public class GUIViewCheckMessage : GUIView
	{
		public bool inverse;
		
		[PropertyDelegateSettings(null, typeof(bool))]
        public PropertyDelegate property;
        [MessageDelegateSettings]
        public MessageDelegate[] messages;

        public string key;


        void Awake()
        {
            property.Initialize<bool>();
        }

        public void Send()
        {
			// XOR flips the value when inverse is set, so true ^ true gives false and shows the
			// helper.
			bool state = property.Get<bool>() ^ inverse;

			if(state)
			{
				MessageDelegateUtils.Invoke(messages);
			}
			else
			{
				GUIGame.ShowHelper(DBText.GetText(ownerInfo, key));
			}
        }
		
	}
}
