// Stand-in for the Prime31 Etcetera plug-in for Android: local notifications are kept in
// scheduledNotifications instead of the system's alarms (a request code replaces its earlier one),
// and saving to the gallery copies the picture into persistentDataPath/Gallery. src names it
// without the Prime31 namespace, so it stands outside it.
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public class EtceteraAndroid
{
	public class Notification
	{
		public long secondsFromNow;
		public string title;
		public string subtitle;
		public string tickerText;
		public string extraData;
		public int requestCode;
	}

	public static readonly List<Notification> scheduledNotifications = new List<Notification>();

	public static void scheduleNotification(long secondsFromNow, string title, string subtitle, string tickerText, string extraData, int requestCode)
	{
		cancelNotification(requestCode);
		scheduledNotifications.Add(new Notification { secondsFromNow = secondsFromNow, title = title, subtitle = subtitle, tickerText = tickerText, extraData = extraData, requestCode = requestCode });
	}

	public static void cancelNotification(int requestCode)
	{
		scheduledNotifications.RemoveAll(n => n.requestCode == requestCode);
	}

	public static bool saveImageToGallery(string pathToPhoto, string title)
	{
		if (!File.Exists(pathToPhoto))
			return false;
		string gallery = Path.Combine(Application.persistentDataPath, "Gallery");
		Directory.CreateDirectory(gallery);
		File.Copy(pathToPhoto, Path.Combine(gallery, title + Path.GetExtension(pathToPhoto)), true);
		return true;
	}
}
