/*
 * Keeps Android launcher and notification icon assets, by pixel size, in a ScriptableObject. Two
 * static tables map each accepted size to its density bucket name, and the setters ignore any size
 * missing from the matching table. A setter replaces the icon of an existing entry for that size
 * or appends a new one, so it never adds a second entry for a size. The getters scan their list
 * and return null when no entry matches.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Jalbelio.IconSets
{
	[System.Serializable]
	public class IconSet : ScriptableObject
	{
		//Key is size and Value is the name
		public static Dictionary<int, string> androidIconSizeToName = new Dictionary<int, string>() {
			{36, "ldpi"},
			{48, "mdpi"},
			{72, "hdpi"},
			{96, "xhdpi"},
			{144, "xxhdpi"},
			{192, "xxxhdpi"}
		};
		/// <summary>
		/// These are the same buckets at notification sizes; for example, xhdpi is 48 here against
		/// 96 for launcher icons.
		/// </summary>
		public static Dictionary<int, string> androidNotificationIconSizeToName = new Dictionary<int, string>() {
			{18, "ldpi"},
			{24, "mdpi"},
			{36, "hdpi"},
			{48, "xhdpi"},
			{72, "xxhdpi"},
			{96, "xxxhdpi"}
		};
		public string projectCode = "TOW1";
		public string finalIconName = "app_icon.png";
		public string finalNotificationIconName = "notification_badge.png";

		[SerializeField, HideInInspector]
		List<Icon> androidIcons = new List<Icon>();
		[SerializeField, HideInInspector]
		List<Icon> androidNotificationIcons = new List<Icon>();

		[System.Serializable]
		public class Icon
		{
			public int size;
			public Object icon;

			public Icon(int size, Object icon) {
				this.size = size;
				this.icon = icon;
			}
		}


		public Object GetAndroidIcon(int size)
		{
			foreach (Icon i in androidIcons)
			{
				if (i.size == size)
				{
					return i.icon;
				}
			}
			return null;
		}

		public void SetAndroidIcon(int size, Object icon)
		{
			// A size outside the table, such as 50, returns without storing anything.
			if (androidIconSizeToName.ContainsKey (size) == false) {
				return;
			}

			bool setted = false;
			foreach (Icon i in androidIcons)
			{
				if (i.size == size)
				{
					setted = true;
					i.icon = icon;
					break;
				}
			}
			if (!setted)
			{
				androidIcons.Add(new Icon(size, icon));
			}
		}

		public Object GetAndroidNotificationIcon(int size)
		{
			foreach (Icon i in androidNotificationIcons)
			{
				if (i.size == size)
				{
					return i.icon;
				}
			}
			return null;
		}

		public void SetAndroidNotificationIcon(int size, Object icon)
		{
			if (androidNotificationIconSizeToName.ContainsKey (size) == false) {
				return;
			}

			bool setted = false;
			foreach (Icon i in androidNotificationIcons)
			{
				if (i.size == size)
				{
					setted = true;
					i.icon = icon;
					break;
				}
			}
			if (!setted)
			{
				androidNotificationIcons.Add(new Icon(size, icon));
			}
		}
	}
}
