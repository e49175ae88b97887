// Stand-in for the Prime31 Google Cloud Messaging plug-in: registering answers on the next frame
// with a local registration id made from the sender id; no push service is reached. src names
// it without the Prime31 namespace, so it stands outside it.
using System;

public class GoogleCloudMessaging
{
	public static void register(string gcmSenderId)
	{
		string registrationId = "local-gcm-" + gcmSenderId;
		Prime31.AbstractManager.post(() => GoogleCloudMessagingManager.registrationSucceededEvent?.Invoke(registrationId));
	}
}

public class GoogleCloudMessagingManager
{
	public static Action<string> registrationSucceededEvent;
	public static Action<string> registrationFailedEvent;
}
