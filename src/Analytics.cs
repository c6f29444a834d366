/*
 * Writes screens and events to the log instead of sending them; the first instance outlives scene
 * loads, and each later copy destroys itself.
 */
using UnityEngine;

///<summary>
///アクセス解析(送信先のサービスは無いので、ログに書く)
///</summary>
public class Analytics : Singleton<Analytics>
{
	///<summary>シングルトン</summary>
	private void Awake()
	{
		// 既に存在していたら自身を破棄する
		if (this != Instance)
		{
			Destroy(gameObject);
			// Returning keeps the discarded copy from being marked to survive scene loads.
			return;
		}
		
		DontDestroyOnLoad(gameObject);
	}
	
	///<summary>画面の表示を送る</summary>
	public void SendScreen(string name)
	{
		Debug.Log(string.Format("Analytics: screen {0}", name));
	}
	
	///<summary>イベントを送る</summary>
	public void SendEvent(string category, string action, string label, long value)
	{
		Debug.Log(string.Format("Analytics: event {0} {1} {2} {3}", category, action, label, value));
	}
	
	///<summary>切断する</summary>
	public void Disconnect()
	{
		Debug.Log("Analytics: disconnect");
	}
}
