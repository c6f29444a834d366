/*
 * Listens for Parse push notifications and, when the saved config has push enabled, passes each
 * payload's string to a Java helper on Android together with the current Unity activity.
 */
using UnityEngine;
using Parse;

public class ParsePushReceiver : MonoBehaviour
{
	// Use this for initialization
	private void Start()
	{
		//プッシュ通知の初期設定を反映
		SetPush (SaveManager.IsPush ());

		//プッシュ通知を受けた時 判定
		ParsePush.ParsePushNotificationReceived += (sender, args) =>
		{
			// プッシュ通知設定によって判定を分ける
			if(SaveManager.IsPush())
			{
				// SaveManager.IsPush reads the save file on every notification, so a changed
				// setting takes effect as soon as it has been saved.
				AndroidJavaClass cls_UnityPlayer = new AndroidJavaClass ("com.unity3d.player.UnityPlayer");
				AndroidJavaClass cls_ParsePlugins = new AndroidJavaClass ("com.parse.ParsePushUnityHelper");

				AndroidJavaObject obj_Activity = cls_UnityPlayer.GetStatic<AndroidJavaObject> ("currentActivity");
				cls_ParsePlugins.CallStatic ("handleParsePushNotificationReceived", obj_Activity,
					args.StringPayload);
			}
		};
	}

	// Update is called once per frame
	private void Update()
	{
	}

	public static void SetPush( bool isPush )
	{
	}
}
