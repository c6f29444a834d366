/*
 * Retry button and its confirm dialog. A touch, or the back key when no other UI is shown, opens
 * the dialog if life remains, or MenuMovie's panel when life is zero. Confirming spends a life,
 * increments the retry count and reloads the current scene after a fade. Cancelling hides the
 * dialog and brings back the half banner.
 */
using UnityEngine;
using UnityEngine.UI;

///<summary>
///リトライボタン
///</summary>
public class Retry : MonoBehaviour
{
	public GameObject Hud;
	public AdRectangle AdRetry;
	private MenuMovie _Movie;
	
	///<summary>初期化</summary>
	private void Start()
	{
		_Movie = GetComponent<MenuMovie>();
	}
	
	///<summary>更新</summary>
	private void Update()
	{
		// The back key is ignored while GameManager reports loading.
		if (UIHelper.OnBackKey() && !Singleton<GameManager>.Instance.IsLoading)
		{
			// With no UI shown the back key acts like pressing retry; otherwise it only closes the
			// retry dialog, and only if that dialog is the one open.
			if (!UIHelper.IsShowUI)
			{
				OnTouchButton();
			}
			else if (Hud != null && Hud.activeSelf)
			{
				OnCancel();
			}
		}
	}

	///<summary>リトライボタン押したとき</summary>
	public void OnTouchButton()
	{
		// ニュース以外
		if (Hud != null)
		{
			// With a null Hud, the press only sets the shared UI flag and plays the sound.
			if (Singleton<LifeManager>.Instance.Life > 0)
			{
				Hud.SetActive(true);
				AdRetry.Show();
			}
			else
			{
				_Movie.OnOpen();
			}
			Singleton<GameManager>.Instance.HalfBanner.Hide();
		}
		
		UIHelper.IsShowUI = true;
		
		Singleton<SoundManager>.Instance.PlaySe(SoundManager.Se.Decide);
	}
	
	///<summary>リトライ決定</summary>
	public void OnDecide()
	{
		Hud.SetActive(false);
		AdRetry.Hide();
		
		// ライフ減らす
		Singleton<LifeManager>.Instance.SubLife();
		
		// リトライ回数増やす
		GameManager.RetryCount++;
		
		Singleton<GameManager>.Instance.Banner.Hide();
		Singleton<GameManager>.Instance.HalfBanner.Hide();
		
		Singleton<FadeManager>.Instance.BlackOut(0.5f, () =>
		{
			Application.LoadLevel(Application.loadedLevel);
		});
		
		Singleton<SoundManager>.Instance.PlaySe(SoundManager.Se.Decide);
	}
	
	///<summary>リトライキャンセル</summary>
	public void OnCancel()
	{
		Hud.SetActive(false);
		AdRetry.Hide();
		UIHelper.IsShowUI = false;
		Singleton<GameManager>.Instance.HalfBanner.Show();
		
		Singleton<SoundManager>.Instance.PlaySe(SoundManager.Se.Cancel);
	}
}
