/*
 * Starts a stage scene with a half-second fade in from black, showing the loading text meanwhile
 * if ShowLoad asks for it.
 */
using UnityEngine;

///<summary>
///ステージの開始(暗転からの明転と読み込み画面)
///</summary>
public class StageInit : MonoBehaviour
{
	///<summary>読み込み画面を出すか</summary>
	public static bool ShowLoad = false;
	
	public GameObject Loading;
	
	///<summary>初期化</summary>
	private void Start()
	{
		// メニューの確認ダイアログの表示フラグを持ち越さない
		UIHelper.IsShowUI = false;
		Loading.SetActive(ShowLoad);
		
		Singleton<FadeManager>.Instance.BlackIn(0.5f, () =>
		{
			// Clearing the static flag makes later stage loads skip the loading text unless it is
			// set again; GameManager.IsLoading reads this flag.
			ShowLoad = false;
			Loading.SetActive(false);
		});
	}
}
