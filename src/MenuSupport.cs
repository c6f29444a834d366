/*
 * Drives the help dialog that lets the player skip a stage, either by posting a share via Twitter
 * or by watching a video. Opening shows the panel and its rectangle ad in place of the half
 * banner. While the cooldown from the last skip runs, Update keeps both skip buttons disabled and
 * shows a countdown. Choosing a route records the type and closes the panel, then sends an
 * analytics event. On success the release and clear levels each rise by one, the time is stamped,
 * and the current scene is reloaded.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

///<summary>
///おてつだいメニュー
///</summary>
public class MenuSupport : MonoBehaviour
{
	///<summary>対象ヘルプ</summary>
	private enum HelpType
	{
		Twitter,
		Video,
	};
	
	public GameObject UI;
	public AdRectangle Ad;
	public Button ButtonLeft;
	public Button ButtonRight;
	public Text TextTime;

	/// <summary>
	/// Set by OnDecideTwitter or OnDecideVideo immediately before Decide reads it.
	/// </summary>
	private HelpType _Type;
	private Share _Share;
	private SceneMenu _Menu;
	
	///<summary>初期化</summary>
	private void Start()
	{
		_Share = GetComponent<Share>();
		_Menu = GetComponent<SceneMenu>();
	}
	
	///<summary>更新</summary>
	private void Update()
	{
		// Recomputed only while the panel is open and the buttons are disabled. Once the cooldown
		// ends they stay enabled without further work.
		if (UI.activeSelf && !ButtonLeft.interactable)
		{
			UpdateMovieInterval();
		}
		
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
		Ad.Show();
		AdHalfBannerMenu.Hide();
		UIHelper.IsShowUI = true;
		UpdateMovieInterval();
		
		Singleton<SoundManager>.Instance.PlaySe(SoundManager.Se.Decide);
	}
	
	///<summary>閉じる</summary>
	private void Close()
	{
		UI.SetActive(false);
		UIHelper.IsShowUI = false;
		Ad.Hide();
		AdHalfBannerMenu.Show();
	}
	
	///<summary>UIの決定ボタンが押されたときに呼ばれる</summary>
	public void Decide()
	{
		Close();
		
		// ステージ解除
		Action ReleaseStage = () => {
			// Capped at StageMax, so the release level never exceeds the number of stages and a
			// skip at the last stage does nothing.
			if (Singleton<SaveManager>.Instance.Stage.ReleaseLevel < _Menu.StageMax)
			{
				Singleton<SaveManager>.Instance.Stage.ReleaseLevel++;
				Singleton<SaveManager>.Instance.Stage.ClearLevel++;
				// This stamp starts the cooldown that UpdateMovieInterval measures.
				Singleton<SaveManager>.Instance.Game.TimeStampMovie = Singleton<LifeManager>.Instance.NowTime.Ticks;
				
				Singleton<SaveManager>.Instance.Save();
				
				// A negative index makes SceneMenu.Awake select the highest released stage after
				// the reload.
				GameManager.StageIndex = -1;
				Singleton<FadeManager>.Instance.BlackOut(0.0f, null);
				
				// ステージ選択に戻る
				Application.LoadLevel(Application.loadedLevelName);
			}
		};
		
		// おてつだいでクリア
		// Read before ReleaseStage runs, so the event records the stage that was skipped.
		string stage = Singleton<SaveManager>.Instance.Stage.ReleaseLevel.ToString();
		string label = _Type == HelpType.Twitter ? "Twitter" : "Video";
		Singleton<Analytics>.Instance.SendEvent("Skip", stage, label, 0);
		
		Singleton<SoundManager>.Instance.PlaySe(SoundManager.Se.Decide);
				
		switch (_Type)
		{
			case HelpType.Twitter:
				// Without a Share component nothing is posted and no stage is released.
				if (_Share != null)
				{
					string share = string.Format(Define.SUPPORT_SHARE, Singleton<SaveManager>.Instance.Stage.EnterLevel);
					_Share.Twitter(share);
					ReleaseStage();
				}
				break;
			case HelpType.Video:
				// On the video route the release happens only through the video manager's
				// callback.
				Singleton<VideoManager>.Instance.Show(() => ReleaseStage());
				break;
		}
	}
	
	///<summary>Twitterをクリックしたとき</summary>
	public void OnDecideTwitter()
	{
		_Type = HelpType.Twitter;
		Decide();
	}
	
	///<summary>動画をクリックしたとき</summary>
	public void OnDecideVideo()
	{
		_Type = HelpType.Video;
		Decide();
	}
	
	///<summary>キャンセルをクリックしたとき</summary>
	public void OnCancel()
	{
		Close();
		
		Singleton<SoundManager>.Instance.PlaySe(SoundManager.Se.Cancel);
	}
	
	///<summary>動画クールタイム更新</summary>
	private void UpdateMovieInterval()
	{
		// ボタンの状態
		if (Singleton<SaveManager>.Instance.Game.TimeStampMovie > 0)
		{
			// タイムスタンプからの経過時間
			TimeSpan past = new TimeSpan(Singleton<LifeManager>.Instance.NowTime.Ticks - Singleton<SaveManager>.Instance.Game.TimeStampMovie);
			// Example: if MenuMovie.Interval were 600 and 135 s had passed, the buttons stay off
			// with 465 s left, shown as 7 and 45. At exactly 600 s they are still off, because the
			// test is strictly greater.
			int sec = Utility.Ticks2Sec(past.Ticks);
			
			if (sec > MenuMovie.Interval)
			{
					ButtonLeft.interactable = true;
					ButtonRight.interactable = true;
					TextTime.text = string.Empty;
				}
				else
				{
				ButtonLeft.interactable = false;
				ButtonRight.interactable = false;
				
				// 復活まで
				sec = MenuMovie.Interval - sec;
			
				// 秒→分に変換して表示
				TextTime.text = string.Format(Define.SUPPORT_TEXT_REST_TIME, sec / 60, sec % 60);
			}
		}
		else
		{
			// A stamp of zero or less means no skip has been recorded, so no cooldown applies.
			ButtonLeft.interactable = true;
			ButtonRight.interactable = true;
			TextTime.text = string.Empty;
		}
	}
}
