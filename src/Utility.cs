using UnityEngine;
using System;

public class Utility
{
	/// <summary>
	/// 秒をTickに変換.
	/// </summary>
	/// <param name="sec">Sec.</param>
	public static long Sec2Ticks(int sec){
		// The int is widened to long by the multiply, so large second counts do not overflow.
		return sec * TimeSpan.TicksPerSecond;
	}
	
	/// <summary>
	/// Tickを秒に変換.
	/// </summary>
	/// <param name="ticks">Ticks.</param>
	public static int Ticks2Sec(long ticks){
		// Truncates toward zero; e.g. 15,000,000 ticks gives 1 second.
		return (int)(ticks / TimeSpan.TicksPerSecond);
	}

    private static DateTime UNIX_EPOCH = new DateTime(1970, 1, 1, 0, 0, 0, 0);

	/// <summary>
	/// Systemをunix epochへ変換.
	/// </summary>
	/// <param name="time">Time.</param>
	public static long UnixMilliseconds(DateTime time)
    {
		//.NET時刻をUNIXタイムに変換
        var diff = time.ToUniversalTime() - UNIX_EPOCH;
        // Fractional milliseconds are dropped by the cast.
        return (long)diff.TotalMilliseconds;
    }


	/// <summary>
	/// 拡大率からスケーリングされた幅を取得.
	/// </summary>
	/// <returns>The width.</returns>
	/// <param name="w">The width.</param>
	public static int ScalingWidth( int w )
	{
		// Scales by screen width against the base width; e.g. a 1280-wide screen over a 640 base
		// doubles w.
		float ratio = (float)Screen.width / Define.BASE_SCREEN_W;
		return (int)( ratio * w );
	}
	
	/// <summary>
	/// 拡大率からスケーリングされた高さを取得.
	/// </summary>
	/// <returns>The heifht.</returns>
	/// <param name="h">The height.</param>
	public static int ScalingHeight( int h )
	{
		float ratio = (float)Screen.height / Define.BASE_SCREEN_H;
		return (int)( ratio * h );
	}
	
	/// <summary>
	/// 拡大率からスケーリングされた高さを取得(16:9固定).
	/// </summary>
	/// <returns>The height.</returns>
	/// <param name="h">The height.</param>
	public static int ScalingHeightAspect( int h )
	{
		// Uses the height a 16:9 screen of this width would have, ignoring the real height; e.g.
		// width 1280 gives 720.
		float ratio = (float)Screen.width / 16.0f * 9.0f;
		ratio /= Define.BASE_SCREEN_H;
		return (int)( ratio * h );
	}

	/// <summary>
	/// iPhone5以降かどうか.
	/// </summary>
	/// <returns><c>true</c>, if over ip hone5 was ised, <c>false</c> otherwise.</returns>
	public static bool IsOver_iPhone5(){
		return Plugins.GetDeviceScreenWidth() > 600;
	}
	
	
	/// <summary>
	/// 縦軸でのオフセット（下部を黒く塗る時）.
	/// </summary>
	/// <returns>The height offset from aspect.</returns>
	public static int GetHeightOffsetFromAspect(){
		// Height a 16:9 screen of this width would have, compared with the real height.
		float aspecth = Screen.width / 16.0f;
			aspecth *= 9.0f;

		float abs = Mathf.Abs( aspecth - Screen.height );
		// Gaps under 5 pixels count as already 16:9 and give no offset.
		if( abs < 5.0f ){
			return 0;
		}

		// Half the gap, so the difference is split between top and bottom; e.g. a 40-pixel gap
		// gives 20.
		return (int)(abs * 0.5f );
	}

	public static string ShareComment(Define.SHARE_TYPE share){

		string msg = string.Empty;
		
		// クリア済みの時
		int clearstage = SaveManager.Instance.Stage.ClearLevel;
		int enterstage = SaveManager.Instance.Stage.EnterLevel;

		// Equal clear and enter levels count as cleared, otherwise the entered stage is reported
		// as a challenge.
		if(clearstage == enterstage){
			msg = string.Format( Define.SHARE_CLEAR_COMMENT, clearstage );
		}
		else{
			msg = string.Format( Define.SHARE_CHALLENGE_COMMENT, enterstage );
		}

		switch(share){
			case Define.SHARE_TYPE.Twitter:
				msg = string.Format( Define.SHARE_TWITTER_COMMENT, msg );
			break;
			case Define.SHARE_TYPE.Line:
				msg = string.Format( Define.SHARE_LINE_COMMENT, msg );
			break;
			case Define.SHARE_TYPE.Instagram:
				// Instagram replaces the progress text with a fixed comment.
				msg = Define.SHARE_INSTAGRAM_COMMENT;
			break;
		}

		return msg;
	}
}
