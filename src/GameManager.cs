/*
 * When a stage scene starts, plays the game music and records the highest level entered; the
 * chosen stage is kept in static fields, so it outlasts the scene load from the menu.
 */
using UnityEngine;

///<summary>
///ステージの管理(ステージのシーンに1つ)
///</summary>
public class GameManager : Singleton<GameManager>
{
	///<summary>選択したステージ(未選択は -1)</summary>
	public static int StageIndex = -1;
	
	///<summary>リトライ回数</summary>
	public static int RetryCount = 0;
	
	public AdBanner Banner;
	public AdBanner HalfBanner;
	public AdRectangle AdClear;
	
	///<summary>レベル</summary>
	public int Level { get { return StageIndex + 1; } }
	
	///<summary>読み込み中</summary>
	public bool IsLoading { get { return StageInit.ShowLoad; } }
	
	///<summary>初期化</summary>
	private void Start()
	{
		Singleton<SoundManager>.Instance.PlayBgm(SoundManager.Bgm.Game, Define.SEC_BGM_FADE);
		
		// 挑んでいるレベルの更新
		if (Singleton<SaveManager>.Instance.Stage.EnterLevel < Level)
		{
			// EnterLevel only rises, and the save happens only then: with EnterLevel 4 and
			// StageIndex 5, Level 6 is stored, while replaying level 3 leaves it at 4.
			Singleton<SaveManager>.Instance.Stage.EnterLevel = Level;
			Singleton<SaveManager>.Instance.Save();
		}
	}
}
