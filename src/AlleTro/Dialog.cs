using System;

namespace AlleTro
{
	public class Dialog
	{
		/// <summary>
		/// Gets true for yes. It starts as an empty delegate, so calling Invoke is valid even with no subscriber.
		/// </summary>
		public Action<bool> OnComplete = (result)=> {};
		
		public static Dialog Create(string title, string content, string yes, string no)
		{
			Dialog d = new Dialog ();
			
			AndroidDialog ad = AndroidDialog.Create (title, content, yes, no);
			ad.OnComplete += d.OnDialogComplete;
			
			return d;
		}
		
		public void OnDialogComplete(bool result)
		{
			OnComplete.Invoke (result);
		}
	}
}
