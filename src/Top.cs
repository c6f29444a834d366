using UnityEngine;
using NendUnityPlugin.AD;

///<summary>
///タイトル
///</summary>
public class Top : MonoBehaviour
{
	public GameObject ExitMenu;
	///<summary>前のフレームで終了メニューを表示していたか</summary>
	private bool _IsShowExitMenu;
	
	///<summary>初期化</summary>
	private void Start()
	{
		Singleton<Analytics>.Instance.SendScreen("Top");

		Singleton<SoundManager>.Instance.PlayBgm(SoundManager.Bgm.Top, Define.SEC_BGM_FADE);
	}
	
	///<summary>更新</summary>
	private void Update()
	{
		if (UIHelper.OnBackKey())
		{
            // Back key toggles the exit menu; any other release of the mouse or a touch starts the
            // game, unless the exit menu was shown in the last frame (a tap on its buttons is one).
            if (ExitMenu.activeSelf)
            {
                OnCancelExit();
                UIHelper.IsShowUI = false;
            }
            else if (!ExitMenu.activeSelf)
            {
                ExitMenu.SetActive(true);
                UIHelper.IsShowUI = true;
            }
		}
		else if (Input.GetMouseButtonUp(0) && !_IsShowExitMenu)
		{
			OnStart();
		}
		_IsShowExitMenu = ExitMenu.activeSelf;
	}
	
	///<summary>開始する</summary>
	public void OnStart()
	{
		// Ignored unless IsTransition is true, so repeat taps during a fade do nothing.
		if (!Singleton<FadeManager>.Instance.IsTransition)
		{
			return;
		}
		
		Singleton<SoundManager>.Instance.PlaySe(SoundManager.Se.Start);
		
		Singleton<Analytics>.Instance.Disconnect();
		Singleton<FadeManager>.Instance.BlackOut(0.5f, () =>
		{
			// ステージ選択に飛ぶ
			Application.LoadLevel("menu");
		});
		
		// The BGM fades out alongside the 0.5 s blackout before the menu loads.
		Singleton<SoundManager>.Instance.StopBgm(Define.SEC_BGM_FADE);
	}

	///<summary>決定ボタン押したとき</summary>
	public void OnDecideExit()
	{
		NendAdInterstitial.Instance.Finish();
	}
	
	///<summary>キャンセルボタン押したとき</summary>
	public void OnCancelExit()
	{
		ExitMenu.SetActive(false);
		UIHelper.IsShowUI = false;
	}
}
