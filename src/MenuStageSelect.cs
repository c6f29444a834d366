/*
 * Builds the stage-select list under this transform from one prefab: two blank dummy floors, one
 * floor per stage from the highest down to stage one, then two more dummies. It also sets scroll
 * limits from the row height. Each real floor is kept in _LoadList by stage index, and its tap
 * passes that index to OnTouch. A coroutine then loads thumbnails around Menu.SelectedIndex first
 * and polls until every floor reports a loaded thumbnail.
 */
using UnityEngine;
using System.Collections;

///<summary>
///ステージ選択
///</summary>
public class MenuStageSelect : MenuScroll
{
	public RectTransform CanvasRect;
	/// <summary>
	/// Indexed by stage number rather than by child order, since floors are created from the
	/// highest stage down.
	/// </summary>
	private MenuStageFloor[] _LoadList;
	
	///<summary>
	///初期化
	///</summary>
	public override void Start()
	{
		base.Start();
		
		_PrefabHeight = 240;
		
		GameObject prefab = Resources.Load<GameObject>(Define.PATH_MENU_STAGE_FLOOR);
		
		// ダミー追加(2個)
		SetDummyButton(prefab, 2);
		
		_LoadList = new MenuStageFloor[Menu.StageMax];
		// ボタン追加
		for (int i = Menu.StageMax - 1; i >= 0; i--)
		{
			// Copied each iteration so every button lambda captures its own stage index rather
			// than the shared loop variable.
			int no = i;
			int level = i + 1;
			
			GameObject instance = Instantiate(prefab);
			instance.transform.SetParent(transform, false);
			
			MenuStageFloor floor = instance.GetComponent<MenuStageFloor>();
			floor.Menu = Menu;
			// Besides the index, each floor gets its label, text colour from the saved stage data,
			// and a locked or unlocked state for levels up to EnterLevel.
			floor.Index = i;
			
			// テキスト
			floor.SetText(level.ToString());
			// 色
			floor.SetTextColor(Singleton<SaveManager>.Instance.Stage);
			// ボタン有効
			floor.SetButtonEnable(true);
			// 解除
			floor.SetUnlock(level <= Singleton<SaveManager>.Instance.Stage.EnterLevel);
			// ボタンイベント
			floor.SetButtonAction(() => OnTouch(no));
			
			// Storing at [i] keeps _LoadList in ascending stage order even though creation runs
			// downwards.
			_LoadList[i] = floor;
		}
		
		// 画像
		StartCoroutine(LoadImage());
		
		// ダミー追加(2個)
		SetDummyButton(prefab, 2);
		
		// 初期スクロール位置
		StartCoroutine(InitScrollPos());
		
		// Example: on a canvas 1136 high, _Offset = 948 - 568 = 380.
		_Offset = 948f - (CanvasRect.rect.height * 0.5f);
		
		_Scroll.MinAnchorPosY = _Offset;
		// Each stage adds one 240-unit row, so with 10 stages the range is 380 to 380 + 240 × 9 =
		// 2540.
		_Scroll.MaxAnchorPosY = (_PrefabHeight * (Menu.StageMax - 1)) + _Offset;
	}
	
	///<summary>
	///破棄
	///</summary>
	public void OnDestroy()
	{
		// Ends the thumbnail loop, which would otherwise keep polling _LoadList.
		StopAllCoroutines();
	}

	///<summary>
	///ダミーボタンの設置
	///</summary>
	///<param name="prefab">ボタン</param>
	///<param name="num">個数</param>
	private void SetDummyButton(GameObject prefab, int num)
	{
		for (int i = 0; i < num; i++)
		{
			GameObject instance = Instantiate(prefab);
			instance.transform.SetParent(transform, false);
			
			MenuStageFloor floor = instance.GetComponent<MenuStageFloor>();
			floor.SetDummy();
		}
	}
	
	///<summary>
	///画像読み出し
	///</summary>
	private IEnumerator LoadImage()
	{
		while(true)
		{
			// 選択中のステージと前後2階層を、優先読み込みする
			int min = Mathf.Max(Menu.SelectedIndex - 2, 0);
			// The window is clamped to the list: SelectedIndex 0 with 10 stages loads indices 2
			// down to 0, and SelectedIndex -1 loads 1 and 0.
			int max = Mathf.Min(Menu.SelectedIndex + 2, _LoadList.Length - 1);
			
			for (int i = max; i >= min; i--)
			{
				if (!_LoadList[i].IsLoadThumbnail)
				{
					_LoadList[i].SetThumbnail();
				}
			}
		
			// The loop ends only once every floor has a thumbnail. Until then it re-centres on the
			// current selection every 0.1 s, so scrolling changes which thumbnails load next.
			bool finished = true;
			foreach (MenuStageFloor floor in _LoadList)
			{
				if (!floor.IsLoadThumbnail)
				{
					finished = false;
					break;
				}
			}
			if (finished) { break; }
		
			yield return new WaitForSeconds(0.1f);
		}
	}
}
