/*
 * Gear-menu settings panel on the stage-select screen. Start syncs the sound and push button
 * visuals from the saved config. Each toggle flips its config flag and refreshes its visual; the
 * sound toggle also sets BGM volume to 1 or 0, and the push toggle passes the new state to
 * ParsePushReceiver. Changes are written to storage only through OnCloseSetting, which the back
 * key also calls.
 */
using UnityEngine;

///<summary>
///ステージ選択時の歯車メニュー
///</summary>
public class Setting : MonoBehaviour
{
	public GameObject SettingUI;
	public GameObject SoundOn;
	public GameObject SoundOff;
	public GameObject PushOn;
	public GameObject PushOff;
	
	///<summary>開始</summary>
	private void Start()
	{
		SetSoundButton();
		// Also calls ParsePushReceiver.SetPush with the saved value each time the panel's object
		// starts.
		SetPushButton();
	}
	
	///<summary>更新</summary>
	private void Update()
	{
		// 戻るボタン
		if (UIHelper.OnBackKey() && SettingUI.activeSelf)
		{
			OnCloseSetting();
		}
	}

	///<summary>メニューを開く</summary>
	public void OnOpenSetting()
	{
		SettingUI.SetActive(true);
		UIHelper.IsShowUI = true;
		AdHalfBannerMenu.Hide();
		
		Singleton<SoundManager>.Instance.PlaySe(SoundManager.Se.Decide);
	}
	
	///<summary>メニューを閉じる</summary>
	public void OnCloseSetting()
	{
		SettingUI.SetActive(false);
		UIHelper.IsShowUI = false;
		// This is the only save in this class; toggles made without closing the panel stay in
		// memory only.
		Singleton<SaveManager>.Instance.Save();
		AdHalfBannerMenu.Show();
		
		Singleton<SoundManager>.Instance.PlaySe(SoundManager.Se.Cancel);
	}
	
	///<summary>サウンド設定を変更</summary>
	public void OnTouchSound()
	{
		Singleton<SoundManager>.Instance.PlaySe(SoundManager.Se.Decide);
		
		// BGM ON/OFF
		Singleton<SaveManager>.Instance.Config.IsBgm = !Singleton<SaveManager>.Instance.Config.IsBgm;
		SetSoundButton();

		// BGM音量
		Singleton<SoundManager>.Instance.BgmConfigVolume = Singleton<SaveManager>.Instance.Config.IsBgm ? 1f : 0f;
	}
	
	///<summary>プッシュ通知設定を変更</summary>
	public void OnTouchPush()
	{
		Singleton<SaveManager>.Instance.Config.IsPush = !Singleton<SaveManager>.Instance.Config.IsPush;
		SetPushButton();

		Singleton<SoundManager>.Instance.PlaySe(SoundManager.Se.Decide);
	}
	
	///<summary>ボタン見た目変更</summary>
	private void SetSoundButton()
	{
		if (Singleton<SaveManager>.Instance.Config.IsBgm)
		{
			SoundOn.SetActive(true);
			SoundOff.SetActive(false);
		}
		else
		{
			SoundOn.SetActive(false);
			SoundOff.SetActive(true);
		}
	}
	
	///<summary>ボタン見た目変更</summary>
	private void SetPushButton()
	{
		if (Singleton<SaveManager>.Instance.Config.IsPush)
		{
			PushOn.SetActive(true);
			PushOff.SetActive(false);

			ParsePushReceiver.SetPush(true);
		}
		else
		{
			PushOn.SetActive(false);
			PushOff.SetActive(true);

			ParsePushReceiver.SetPush(false);
		}
	}
}
