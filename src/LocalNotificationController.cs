using UnityEngine;

public class LocalNotificationController : MonoBehaviour
{
	// Use this for initialization.
	private void Start()
	{
		// push notification キャンセル
		Plugins.CancelLocalNotification(Define.LOCAL_NOTIFICATION_NO);
	}

	// Update is called once per frame.
	private void Update()
	{
	}



	/// <summary>
	/// Unity calls this when the app goes to background or returns.
	/// </summary>
	public void OnApplicationPause(bool pause)
	{
		if (pause == true)
		{
			// ポーズ中
			// push notice 設定.
			if (Singleton<LifeManager>.Instance.IsFullLife() == false && Singleton<SaveManager>.Instance.Config.IsPush)
			{
				System.DateTime time = Singleton<LifeManager>.Instance.GetTimeFullLife();
				long ms = Utility.UnixMilliseconds (time);
			

				Plugins.SendLocalNotification(ms, Define.LOCAL_NOTIFICATION_NO, Define.APP_NAME, Define.LOCAL_NOTIFICATION_COMMENT);
			}
		}
		else
		{
			// ポーズ解除後
			Plugins.CancelLocalNotification(Define.LOCAL_NOTIFICATION_NO);
		}
		
	}

	public void OnApplicationQuit()
	{
	}
}
