/*
 * Forwards notification, review and share requests to static methods of one Android plugin class.
 * Each call opens a class handle and disposes of it afterward.
 */
using UnityEngine;

///<summary>
///Androidプラグインの呼び出し
///</summary>
public static class Plugins
{
	///<summary>プラグインのクラス</summary>
	private const string PLUGIN_CLASS = "com.example.puzzle.UnityPlugin";
	
	///<summary>ローカル通知のキャンセル</summary>
	public static void CancelLocalNotification(int no)
	{
		CallStatic("cancelLocalNotification", no);
	}
	
	///<summary>ローカル通知の登録</summary>
	public static void SendLocalNotification(long unixMs, int no, string title, string message)
	{
		// unixMs is the fire time in milliseconds since the Unix epoch; no is the same number that
		// CancelLocalNotification takes.
		CallStatic("sendLocalNotification", unixMs, no, title, message);
	}
	
	///<summary>ストアのレビューページを開く</summary>
	public static void ShowReviewPage(string appId)
	{
		CallStatic("showReviewPage", appId);
	}
	
	///<summary>LINEでシェア</summary>
	public static void ShareLine(string text, string path)
	{
		CallStatic("shareLine", text, path);
	}
	
	///<summary>Instagramでシェア</summary>
	public static void ShareInstagram(string text, string path)
	{
		CallStatic("shareInstagram", text, path);
	}
	
	///<summary>端末の画面幅</summary>
	public static int GetDeviceScreenWidth()
	{
		// Reads Unity's Screen.width; no plugin is called.
		return Screen.width;
	}
	
	///<summary>プラグインの静的メソッドを呼ぶ</summary>
	private static void CallStatic(string method, params object[] args)
	{
		using (AndroidJavaClass plugin = new AndroidJavaClass(PLUGIN_CLASS))
		{
			// The params array is passed on as the argument list, so argument order must match the
			// plugin method's parameters.
			plugin.CallStatic(method, args);
		}
	}
}
