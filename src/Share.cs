/*
 * Drives a share menu. Each service button plays the decide sound, logs an analytics event and
 * sends share text, plus the image at _Path when there is one, to Twitter, LINE or Instagram, then
 * closes the menu. _Path starts as the screenshot path, and Instagram fills it with a copied
 * share.png when it is empty.
 */
using UnityEngine;
using System.Collections;
using System.IO;

public class Share : MonoBehaviour
{
	string _Path;

	public GameObject Menu;

	
	// Use this for initialization
	void Start () 
	{
		_Path = Define.PATH_NAME_SCREENSHOT;
	}
	
	// Update is called once per frame
	void Update () 
	{
	
	}
	
	public void OnDestroy()
	{
	}
	

	
	public void OpenMenu()
	{
		// The menu opens only while FadeManager reports IsTransition as true.
		if (!Singleton<FadeManager>.Instance.IsTransition)
		{
			return;
		}

		Menu.SetActive(true);
	}
	
	public void CloseMenu()
	{
		Menu.SetActive(false);
	}

	#region Share 関連
	/// <summary>
	/// twitterで共有する
	/// </summary>
	public void Twitter( string comment = "" )
	{
		Singleton<SoundManager>.Instance.PlaySe( SoundManager.Se.Decide );

		SendAnalytics( "Twitter" );

		// An empty comment, which is the default, is replaced by the stock Twitter share text.
		if( comment.Length == 0 )
		{
			// 共有用の文章取得
			comment = Utility.ShareComment( Define.SHARE_TYPE.Twitter );
		}
		
		try
		{
			AndroidJavaClass classPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
			AndroidJavaObject objActivity = classPlayer.GetStatic<AndroidJavaObject>("currentActivity");
			AndroidJavaClass classUri = new AndroidJavaClass("android.net.Uri");
			AndroidJavaObject objIntent = new AndroidJavaObject("android.content.Intent");

			// setPackage limits the SEND intent to the Twitter app. Any exception from here on
			// lands in the empty catch, and the menu still closes.
			objIntent.Call<AndroidJavaObject>("setPackage", "com.twitter.android"); // ツイッターのみに投稿
			objIntent.Call<AndroidJavaObject>("setAction", "android.intent.action.SEND");

			objIntent.Call<AndroidJavaObject>("putExtra", "android.intent.extra.TEXT", comment); // 投稿テキスト

			if( _Path != null &&  _Path.Length > 0 )
			{
				objIntent.Call<AndroidJavaObject>("setType", "image/*"); // 画像の種類
				objIntent.Call<AndroidJavaObject>("putExtra", "android.intent.extra.STREAM",  classUri.CallStatic<AndroidJavaObject>("parse", "file://" + _Path) );
			}
			else
			{
				objIntent.Call<AndroidJavaObject>("setType", "text/plain");
			}

			objActivity.Call("startActivity", objIntent); // intent実行
			objIntent.Dispose();
			objActivity.Dispose();
		}
		catch (System.Exception)
		{
		}
		
		CloseMenu();
	}
	
	
	
	/// <summary>
	/// lineでシェアする
	/// </summary>
	public void Line()
	{
		Singleton<SoundManager>.Instance.PlaySe( SoundManager.Se.Decide );

		SendAnalytics( "Line" );

		Plugins.ShareLine( Utility.ShareComment( Define.SHARE_TYPE.Line ), _Path );

		CloseMenu();
	}
	

	/// <summary>
	/// Instagramへ転送
	/// </summary>
	public void Instagram()
	{
		Singleton<SoundManager>.Instance.PlaySe( SoundManager.Se.Decide );

		SendAnalytics( "Instagram" );

		// share.png が無かったら作る
		if( _Path == null || _Path.Length <= 0 )
		{
			// The image is read from streamingAssets through WWW and written out to
			// persistentDataPath, so it can be handed over as a plain file path.
			StartCoroutine( CreateIconFile() );
		}
		else
		{
			Plugins.ShareInstagram(Utility.ShareComment( Define.SHARE_TYPE.Instagram ), _Path );
			CloseMenu ();
		}
	}

	// share.png 作成ルーチン
	private IEnumerator CreateIconFile()
	{
		string org = Application.streamingAssetsPath + "/" + "share.png";
		WWW www = new WWW(org);
		yield return www;
		
		// Setting _Path here lets later Instagram presses share the copy directly, without copying
		// again.
		_Path = Application.persistentDataPath + "/" + "share.png";
		File.WriteAllBytes(_Path, www.bytes);
		
		while (!File.Exists(_Path))
		{
			yield return new WaitForEndOfFrame();
		}
		
		Plugins.ShareInstagram(Utility.ShareComment( Define.SHARE_TYPE.Instagram ), _Path );
		
		yield return new WaitForEndOfFrame();
		
		CloseMenu ();
	}
	#endregion

	private void SendAnalytics( string share )
	{
		Singleton<Analytics>.Instance.SendEvent( "Share", "label", share, 0 );
	}
}
