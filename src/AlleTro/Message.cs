/*
 * Builds a native message with one Ok button and forwards its completion to the returned Message's
 * OnComplete.
 */
using System;

namespace AlleTro
{
	public class Message
	{
		private static Action ol;
		public Action OnComplete = ()=> {};
			
		public Message()
		{
		}
			
		
		public static Message Create(string title, string content)
		{
			Message m = new Message ();

			AndroidMessage am = AndroidMessage.Create (title, content, "Ok");
			am.OnComplete += m.OnMessageComplete;
			
			return m;
		}
			
		public void OnMessageComplete()
		{
			OnComplete.Invoke ();
		}
	}
}
