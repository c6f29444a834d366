/*
 * Next-stage button on a finished stage. It hides every ad and fades to black, then starts a stage
 * entry in LifeManager. It then loads the next scene listed in SceneData, or the menu scene when
 * the current index is the last one.
 */
using UnityEngine;
using UnityEngine.UI;

///<summary>
///決定ボタン
///</summary>
public class Next : MonoBehaviour
{
	private SceneData _SceneData;
	
	///<summary>初期化</summary>
	private void Start()
	{
		_SceneData = Resources.Load<SceneData>(Define.PATH_SCENE_DATA);
	}
	
	///<summary>更新</summary>
	private void Update()
	{
		
	}

	///<summary>ボタン押したとき</summary>
	public void OnTouch()
	{
		Singleton<Analytics>.Instance.Disconnect();
		
		Singleton<GameManager>.Instance.Banner.Hide();
		Singleton<GameManager>.Instance.HalfBanner.Hide();
		Singleton<GameManager>.Instance.AdClear.Hide();
		AdGame.Hide();
			
		Singleton<FadeManager>.Instance.BlackOut(0.5f, () =>
		{
			// ステージ入場
			Singleton<LifeManager>.Instance.StartStage();
			
			// 読み込み画面フラグ
			StageInit.ShowLoad = true;
			
			// Example: with 5 scenes, StageIndex 4 gives 5 >= 5, so the menu loads; StageIndex 3
			// advances to 4 and loads that scene.
			if (GameManager.StageIndex + 1 >= _SceneData.List.Count)
			{
				// ステージ選択に戻る
				Application.LoadLevel("menu");
			}
			else
			{
				// 次のステージ
				GameManager.StageIndex++;
				Application.LoadLevel(_SceneData.List[GameManager.StageIndex].Name);
			}
		});
		
		Singleton<SoundManager>.Instance.PlaySe(SoundManager.Se.Decide);
	}
}
