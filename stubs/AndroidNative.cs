// Stand-in for the Android native dialogs plugin (not its code): a dialog prints its title, text and
// buttons; the host presses a button and OnComplete gets the answer.
using System;
using UnityEngine;

public class AndroidMessage
{
	public static AndroidMessage Shown;
	public Action OnComplete = () => { };

	public static AndroidMessage Create(string title, string message, string ok)
	{
		Debug.Log("[native message] " + title + ": " + message + " [" + ok + "]");
		return Shown = new AndroidMessage();
	}

	public void Press()
	{
		Shown = null;
		OnComplete();
	}
}

public class AndroidDialog
{
	public static AndroidDialog Shown;
	public Action<bool> OnComplete = result => { };

	public static AndroidDialog Create(string title, string message, string yes, string no)
	{
		Debug.Log("[native dialog] " + title + ": " + message + " [" + yes + "/" + no + "]");
		return Shown = new AndroidDialog();
	}

	public void Press(bool yes)
	{
		Shown = null;
		OnComplete(yes);
	}
}
