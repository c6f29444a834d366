/*
 * Return-to-menu dialog. OnTouchOpen and OnTouchClose show or hide the dialog and its rectangle
 * ad, swapping them with the half banner. OnTouch hides all ads, fades to black, loads the menu
 * scene and fades out the BGM. OnTouchWithClear first clears the saved penalty flag and saves,
 * then takes the same path.
 */
using UnityEngine;
using UnityEngine.UI;
using NendUnityPlugin.AD;

///<summary>
///戻るボタン
///</summary>
public class ReturnTop : MonoBehaviour
{
	public GameObject Hud;
	public AdRectangle Ad;
	
	///<summary>初期化</summary>
	private void Start()
	{
	}
	
	///<summary>更新</summary>
	private void Update()
	{
		// The back key only closes the dialog, and only while it is open.
		if (UIHelper.OnBackKey() && Hud.activeSelf)
		{
			OnTouchClose();
		}
	}

	///<summary>開くボタン押したとき</summary>
	public void OnTouchOpen()
	{
		Hud.SetActive(true);
		Ad.Show();
		UIHelper.IsShowUI = true;
		
		Singleton<GameManager>.Instance.HalfBanner.Hide();
		
		Singleton<SoundManager>.Instance.PlaySe(SoundManager.Se.Decide);
	}
	
	///<summary>閉じるボタン押したとき</summary>
	public void OnTouchClose()
	{
		Hud.SetActive(false);
		Ad.Hide();
		UIHelper.IsShowUI = false;
		
		Singleton<GameManager>.Instance.HalfBanner.Show();
		
		Singleton<SoundManager>.Instance.PlaySe(SoundManager.Se.Cancel);
	}
	
	///<summary>タッチ</summary>
	public void OnTouch()
	{
		Singleton<Analytics>.Instance.Disconnect();
		
		Ad.Hide();
		
		Singleton<GameManager>.Instance.Banner.Hide();
		Singleton<GameManager>.Instance.HalfBanner.Hide();
		
		AdGame.Hide();
		
		Singleton<FadeManager>.Instance.BlackOut(0.5f, () =>
		{
			// ステージ選択に戻る
			Application.LoadLevel("menu");
		});
		
		// ダイアログ表示中のみインタースティシャル
		if (Hud.activeSelf && NendAdInterstitial.Instance != null)
		{
			// Reached only when the dialog was open at the time of the tap, so a return that
			// bypasses the dialog shows no interstitial.
			NendAdInterstitial.Instance.Show();
		}
		
		Singleton<SoundManager>.Instance.PlaySe(SoundManager.Se.Decide);
		Singleton<SoundManager>.Instance.StopBgm(Define.SEC_BGM_FADE);
	}

	// クリアしたとき
	public void OnTouchWithClear()
	{
		// Saved before OnTouch starts the scene change, so the cleared flag persists into the
		// menu.
		Singleton<SaveManager>.Instance.Game.Penalty = false;
		Singleton<SaveManager>.Instance.Save();
		
		Singleton<GameManager>.Instance.AdClear.Hide();
		AdGame.Hide();
		
		OnTouch();
	}
}
