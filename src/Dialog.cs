/*
 * Keeps one pending dialog as the static current one and logs its text rather than showing it. The
 * chosen answer goes to OnComplete subscribers.
 */
using UnityEngine;

public class Dialog
{
	public delegate void CompleteEventHandler(bool result);
	/// <summary>
	/// The empty default delegate lets Answer raise the event without a null check.
	/// </summary>
	public event CompleteEventHandler OnComplete = delegate {};

	public static Dialog current;

	public string Title;
	public string Message;

	public static Dialog Create(string title, string message)
	{
		return Create(title, message, "OK", null);
	}

	public static Dialog Create(string title, string message, string yes, string no)
	{
		Debug.Log("Dialog: " + title + " - " + message + " [" + yes + (no == null ? "" : " / " + no) + "]");
		current = new Dialog();
		current.Title = title;
		current.Message = message;
		return current;
	}

	public void Answer(bool result)
	{
		// A newer dialog may have replaced this one, so current is cleared only while it still
		// points here.
		if(current == this)
		{
			current = null;
		}
		OnComplete(result);
	}
}
