/*
 * Offers a full life refill for watching a video, with a cooldown counted from the save's
 * TimeStampMovie; the back key closes the dialog as Cancel does.
 */
using UnityEngine;
using UnityEngine.UI;

///<summary>
///動画を見てライフを回復するダイアログ
///</summary>
public class MenuMovie : MonoBehaviour
{
	///<summary>動画視聴のクールタイム(秒)</summary>
	public static int Interval = 1800;
	
	public GameObject UI;
	public Button ButtonWatch;
	
	///<summary>更新</summary>
	private void Update()
	{
		// 戻るキー
		if (UIHelper.OnBackKey() && UI.activeSelf)
		{
			OnCancel();
		}
	}
	
	///<summary>開く</summary>
	public void OnOpen()
	{
		UI.SetActive(true);
		UIHelper.IsShowUI = true;
		
		// クールタイム中は見られない
		long stamp = Singleton<SaveManager>.Instance.Game.TimeStampMovie;
		int sec = Utility.Ticks2Sec(Singleton<LifeManager>.Instance.NowTime.Ticks - stamp);
		// A stamp of zero or less means no video has been watched yet; otherwise the button works
		// only after more than Interval seconds (1800, thirty minutes), so 600 seconds after a
		// video it stays disabled.
		ButtonWatch.interactable = stamp <= 0 || sec > Interval;
	}
	
	///<summary>見るボタン</summary>
	public void OnWatch()
	{
		Close();
		
		Singleton<SoundManager>.Instance.PlaySe(SoundManager.Se.Decide);
		
		Singleton<VideoManager>.Instance.Show(() =>
		{
			// ライフ全回復
			Singleton<LifeManager>.Instance.FullLife();
			
			// The stamp is taken inside the callback given to VideoManager.Show, not when the
			// dialog closes, and it is saved together with the refill.
			Singleton<SaveManager>.Instance.Game.TimeStampMovie = Singleton<LifeManager>.Instance.NowTime.Ticks;
			Singleton<SaveManager>.Instance.Save();
		});
	}
	
	///<summary>キャンセル</summary>
	public void OnCancel()
	{
		Close();
		
		Singleton<SoundManager>.Instance.PlaySe(SoundManager.Se.Cancel);
	}
	
	///<summary>閉じる</summary>
	private void Close()
	{
		UI.SetActive(false);
		UIHelper.IsShowUI = false;
	}
}
