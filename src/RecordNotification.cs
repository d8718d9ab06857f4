/*
 * Notification data: id, seconds offset, title, message, color and priority.
 */
using UnityEngine;
using System;

public class RecordNotification
{
	public int id;
	public int seconds;
	public string title;
	public string message;

	public Color color;
	public int priority = 0;

    public override string ToString()
    {
		// The date is now plus seconds, so each call prints a different time.
		DateTime dt = DateTime.Now.AddSeconds(seconds);
		return "{" + "id=" + id + ", date=" + dt + ", title=" + title + ", message=" + message + ", priority=" + priority + "}";
    }
}
