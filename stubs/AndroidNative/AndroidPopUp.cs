// Stand-in for the Android plug-in's native dialogs (AndroidMessage, AndroidDialog, AndroidRateUsPopUp,
// AndroidDialogResult): each prints its title and text and waits. The host or a test answers the newest
// open one with AndroidPopUp.current.Answer(result) (also reachable as AndroidDialog.current), which
// closes it and dispatches "complete" with the answer.
using System.Collections.Generic;
using UnionAssets.FLE;
using UnityEngine;

public enum AndroidDialogResult
{
	YES,
	NO,
	RATED,
	REMIND,
	DECLINED,
	CLOSED
}

public class AndroidPopUp : EventDispatcher
{
	public static List<AndroidPopUp> open = new List<AndroidPopUp>();

	public string title;
	public string message;

	// The newest dialog still waiting for an answer, or null.
	public static AndroidPopUp current
	{
		get { return open.Count > 0 ? open[open.Count - 1] : null; }
	}

	protected void Show(string title, string message, string buttons)
	{
		this.title = title;
		this.message = message;
		open.Add(this);
		Debug.Log("[" + GetType().Name + "] " + title + ": " + message + buttons);
	}

	public virtual void Answer(AndroidDialogResult result)
	{
		open.Remove(this);
		dispatch("complete", result);
	}
}

public class AndroidMessage : AndroidPopUp
{
	public static AndroidMessage Create(string title, string message)
	{
		AndroidMessage m = new AndroidMessage();
		m.Show(title, message, "");
		return m;
	}
}

public class AndroidDialog : AndroidPopUp
{
	public string yes;
	public string no;

	public static AndroidDialog Create(string title, string message, string yes, string no)
	{
		AndroidDialog d = new AndroidDialog { yes = yes, no = no };
		d.Show(title, message, " [" + yes + " / " + no + "]");
		return d;
	}
}

public class AndroidRateUsPopUp : AndroidPopUp
{
	public string url;

	public static AndroidRateUsPopUp Create(string title, string message, string url)
	{
		AndroidRateUsPopUp p = new AndroidRateUsPopUp { url = url };
		p.Show(title, message, " [rate / remind / decline]");
		return p;
	}

	// Rating opens the store page.
	public override void Answer(AndroidDialogResult result)
	{
		if (result == AndroidDialogResult.RATED)
		{
			Application.OpenURL(url);
		}
		base.Answer(result);
	}
}
