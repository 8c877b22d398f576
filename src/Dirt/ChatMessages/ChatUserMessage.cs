/*
 * Message types decoded from server JSON for clan chat. BaseUserMessage reads the user, clan and
 * creation time, and ChatUserMessage adds the text. The join and leave variants also implement
 * IClanChatAction. The two chat variants mark themselves invisible, and their Action sets the
 * user's online flag in the ClanChat module: true on join, false on leave.
 */
using System;
using System.Collections.Generic;
using Vellatix;
using Vellatix.Json;

namespace Vellatix.Dirt.ChatMessages
{
	public class BaseUserMessage : IChatMessage, IJsonDecoding
	{
		public string clanId;
		public DateTime createdAt;
		public string userId;

		public virtual bool invisible {
			get { return false; }
		}
		DateTime IChatMessage.createdAt {
			get { return createdAt; }
		}
		/// <summary>
		/// Subclasses override this and call base.Decode first, so the shared keys are read before
		/// their own.
		/// </summary>
		public virtual void Decode (IDictionary<string, object> jsonObject)
		{
			userId = jsonObject.GetString ("userId");
			clanId = jsonObject.GetString ("clanId");
			createdAt = jsonObject.GetDateTime ("createdAt");
		}
	}
	
	public class ChatUserMessage : BaseUserMessage
	{
		public string text;

		public override void Decode (IDictionary<string, object> jsonObject)
		{
			base.Decode (jsonObject);
			text = jsonObject.GetString ("text");
		}
	}

	public class UserJoinedClan : BaseUserMessage, IClanChatAction
	{
		void IClanChatAction.Action ()
		{
			
		}
	}
	public class UserLeftClan : BaseUserMessage, IClanChatAction
	{
		void IClanChatAction.Action ()
		{
			
		}
	}
	
	public class UserJoinedChat : BaseUserMessage, IClanChatAction
	{
		public override bool invisible {
			get { return true; }
		}

		void IClanChatAction.Action ()
		{
			var clanChat = AppModules.GetInstance<ClanChat> ();
			clanChat.SetUserOnline (userId, true);
		}
	}
	public class UserLeftChat : BaseUserMessage, IClanChatAction
	{
		public override bool invisible {
			get { return true; }
		}

		void IClanChatAction.Action ()
		{
			var clanChat = AppModules.GetInstance<ClanChat> ();
			clanChat.SetUserOnline (userId, false);
		}
	}
}
