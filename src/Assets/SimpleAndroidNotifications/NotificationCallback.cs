/*
 * Holds a notification's numeric id and its string payload.
 */
using UnityEngine;

namespace Assets.SimpleAndroidNotifications
{
	public class NotificationCallback
	{
		public int Id;

		public string Data;
	}
}
