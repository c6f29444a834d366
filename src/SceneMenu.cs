/*
 * Stage-select scene controller. Awake picks the selected stage from save data and
 * GameManager.StageIndex, or goes straight to the first stage when none has been entered. Update
 * refreshes the life display and enables the start button only for released stages. It also routes
 * the back key between the exit menu and the confirm dialog. Starting a stage goes through
 * OnTouchStart, which opens the confirm dialog, or the movie panel when life is out.
 * OnDecideConfirm then records the stage index and loads that stage's scene after a fade.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections;
using NendUnityPlugin.AD;
using Parse;

///<summary>
///メニューシーン
///</summary>
public class SceneMenu : MonoBehaviour
{
	//外部
	
	[NonSerialized]
	public int SelectedIndex = -1;
	
	/// <summary>
	/// Set in Awake to the number of scenes; MenuSupport caps skip releases with it.
	/// </summary>
	[NonSerialized]
	public int StageMax;
	
	public Text TextLife;
	public Text TextLifeTime;
	
	public Button StartButton;
	
	public GameObject ConfirmUI;
	public Text ConfirmUIText;
	
	public GameObject ExitMenu;
	
	public AdBanner Banner;
	public AdRectangle AdSelect;
	
	private SceneData _SceneData;
	private MenuMovie _Movie;
	
	private Animator _StartAnim;
	
	private MenuShop _MenuShop;
	
	///<summary>初期化</summary>
	private void Awake()
	{
		// ライフ消費せずにチュートリアルクリアなどしている場合、F1
		if (Singleton<SaveManager>.Instance.Stage.EnterLevel == 0)
		{
			// When EnterLevel is 0 none of the setup below runs: the coroutine loads stage one
			// directly, and StageMax and the shop reference stay unset.
			StartCoroutine(FirstVisite());
		}
		else
		{
			// A negative StageIndex selects the highest released stage.
			if (GameManager.StageIndex < 0)
			{
				SelectedIndex = Singleton<SaveManager>.Instance.Stage.ReleaseLevel - 1;
			}
			else
			{
				// Example: returning from index 2 with ClearLevel 3 means that stage was just
				// cleared, so the selection moves to ReleaseLevel - 1; otherwise the stage just
				// played stays selected.
				if (Singleton<SaveManager>.Instance.Stage.ClearLevel == GameManager.StageIndex + 1)
				{
					SelectedIndex = Singleton<SaveManager>.Instance.Stage.ReleaseLevel - 1;
				}
				else
				{
					SelectedIndex = GameManager.StageIndex;
				}
			}
		
			StartCoroutine(StartWait());
		
			// 選択したステージ
			_SceneData = Resources.Load<SceneData>(Define.PATH_SCENE_DATA);
		
			// 開放ステージ
			StageMax = Mathf.Min(Singleton<SaveManager>.Instance.Stage.ReleaseLevel, _SceneData.List.Count);
			StageMax = _SceneData.List.Count;
			// Keeps the index inside the scene list: with 12 stages released and 10 scenes, index
			// 11 becomes 9.
			SelectedIndex = Mathf.Min(SelectedIndex, _SceneData.List.Count - 1);
			
			GameObject canvas = GameObject.Find("Canvas");
			if (canvas != null)
			{
				_MenuShop = canvas.GetComponent<MenuShop>();
			}
		
			// The flag is shared by every dialog, so it is cleared here in case it was still set
			// when the scene loaded.
			UIHelper.IsShowUI = false;
		}
	}
	
	///<summary>初期化</summary>
	private void Start()
	{
		_Movie = GetComponent<MenuMovie>();
		
		_StartAnim = StartButton.GetComponent<Animator>();
		
		Singleton<SoundManager>.Instance.PlayBgm(SoundManager.Bgm.Menu, Define.SEC_BGM_FADE);
		
		Singleton<Analytics>.Instance.SendScreen("Menu");
	}
	
	///<summary>更新</summary>
	private void Update()
	{
		// ライフ
		TextLife.text = string.Format("{0}", Singleton<LifeManager>.Instance.Life);
		
		if (Singleton<LifeManager>.Instance.Life < Singleton<LifeManager>.Instance.LifeMax)
		{
			// Example: LifeRestSec 125 shows 2:05.
			TextLifeTime.text = string.Format("{0}:{1:00}", Singleton<LifeManager>.Instance.LifeRestSec / 60, Singleton<LifeManager>.Instance.LifeRestSec % 60);
		}
		else
		{
			TextLifeTime.text = "FULL";
		}
		
		// ステージボタン
		bool prev = StartButton.interactable;
		// Example: ReleaseLevel 3 enables the button for indices 0 to 2 only.
		StartButton.interactable = Singleton<SaveManager>.Instance.Stage.ReleaseLevel > SelectedIndex;
		
		// アニメーション関連
		if (prev != StartButton.interactable)
		{
			// The loop animation flag changes only on the frame when interactability flips.
			if (StartButton.interactable)
			{
				_StartAnim.SetBool("IsLoop", true);
			}
			else
			{
				_StartAnim.SetBool("IsLoop", false);
			}
		}
		
		// 戻るキー
		if (UIHelper.OnBackKey())
		{
			if (!UIHelper.IsShowUI)
			{
	            // With no UI shown the back key opens the exit menu. Otherwise it closes the
	            // confirm dialog first, or, failing that, the exit menu.
	            ExitMenu.SetActive(true);
	            UIHelper.IsShowUI = true;
			}
            else if (ConfirmUI.activeSelf)
            {
                OnCancelConfirm();
            }
            else if (ExitMenu.activeSelf)
            {
                ExitMenu.SetActive(false);
                UIHelper.IsShowUI = false;
            }
		}
	}
	
	///<summary>スタートボタン押したとき</summary>
	public void OnTouchStart()
	{
		// Does nothing unless FadeManager reports IsTransition.
		if (!Singleton<FadeManager>.Instance.IsTransition)
		{
			return;
		}

		// 開放ステージの外を選択したとき
		if (Singleton<SaveManager>.Instance.Stage.ReleaseLevel <= SelectedIndex)
		{
			return;
		}

		Singleton<SoundManager>.Instance.PlaySe(SoundManager.Se.Decide);
		
		// ライフがない
		if (Singleton<LifeManager>.Instance.Life <= 0)
		{
			_Movie.OnOpen();
			return;
		}
		
		// 確認
		ConfirmUIText.text = string.Format(Define.TEXT_MENU_CONFIRM_FLOOR_SELECT, SelectedIndex + 1);
		ConfirmUI.SetActive(true);
		AdSelect.Show();
		AdHalfBannerMenu.Hide();
		UIHelper.IsShowUI = true;
	}
	
	///<summary>確認キャンセル</summary>
	public void OnCancelConfirm()
	{
		ConfirmUI.SetActive(false);
		AdSelect.Hide();
		AdHalfBannerMenu.Show();
		UIHelper.IsShowUI = false;
		
		Singleton<SoundManager>.Instance.PlaySe(SoundManager.Se.Cancel);
	}
	
	///<summary>確認決定</summary>
	public void OnDecideConfirm()
	{
		Debug.Log(string.Format("{0} {1}", SelectedIndex + 1, _SceneData.List[SelectedIndex].Name));
		// Recorded before the fade, so Next and Awake on return both see the stage that was
		// played.
		GameManager.StageIndex = SelectedIndex;
		
		Singleton<Analytics>.Instance.Disconnect();
		
		Banner.Hide();
		AdSelect.Hide();
		AdHalfBannerMenu.Hide();
		
		// ステージ入場
		Singleton<LifeManager>.Instance.StartStage();
		
		// Here the life is spent before the fade starts, whereas Next and StageButton call
		// StartStage inside the fade callback.
		Singleton<FadeManager>.Instance.BlackOut(0.5f, () =>
		{
			// 読み込み画面フラグ
			StageInit.ShowLoad = true;
			
			// 該当するシーンへのロード
			SceneData.Data data = _SceneData.List[SelectedIndex];
			Application.LoadLevel(data.Name);
		});
		
		Singleton<SoundManager>.Instance.PlaySe(SoundManager.Se.Start);
	}
	
	///<summary>開始待ち</summary>
	private IEnumerator StartWait()
	{
		// Waits 0.3 s and fades in only if the screen is faded out; the banners appear once the
		// fade-in completes.
		yield return new WaitForSeconds(0.3f);
		
		if (Singleton<FadeManager>.Instance.GetFade() == FadeManager.Fade.FadeOut)
		{
			Singleton<FadeManager>.Instance.BlackIn(0.5f, () =>
			{
				// ステージ選択バナー
				Banner.Show();
				
				AdHalfBannerMenu.Show();
			});
		}
	}
	
	///<summary>初回訪問</summary>
	private IEnumerator FirstVisite()
	{
		yield return new WaitForSeconds(0.1f);
		
		// Fixed to stage one, and GameManager.StageIndex is set to match so later scenes see the
		// same index.
		SelectedIndex = 0;
		GameManager.StageIndex = SelectedIndex;
		
		// ステージ入場
		Singleton<LifeManager>.Instance.StartStage();
		
		// 読み込み画面フラグ
		StageInit.ShowLoad = true;
		
		// 選択したステージ
		_SceneData = Resources.Load<SceneData>(Define.PATH_SCENE_DATA);

		// 該当するシーンへのロード
		SceneData.Data data = _SceneData.List[SelectedIndex];
		Application.LoadLevel(data.Name);
	}
	
	///<summary>連携アプリ戻り値</summary>
	public void OnOtherApp()
	{
	}
	
	///<summary>アプリの一時停止・復帰</summary>
	public void OnApplicationPause(bool pause)
	{
		// 動画広告は戻ってこないので、そのまま
		if (Singleton<VideoManager>.Instance && !pause && Singleton<VideoManager>.Instance.IsPlay())
		{
			return;
		}

		// ショップが表示している場合
		if (_MenuShop != null && _MenuShop.Active)
		{
			return;
		}

		// The interstitial on resume is skipped while a video is playing or the shop is open.
		if (!pause && NendAdInterstitial.Instance != null)
		{
			NendAdInterstitial.Instance.Show();
		}
	}
	
	///<summary>決定ボタン押したとき</summary>
	public void OnDecideExitMenu()
	{
		NendAdInterstitial.Instance.Finish();
	}
	
	///<summary>キャンセルボタン押したとき</summary>
	public void OnCloseExitMenu()
	{
		ExitMenu.SetActive(false);
		UIHelper.IsShowUI = false;
	}
}
