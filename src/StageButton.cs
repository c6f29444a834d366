/*
 * Builds a scroll column of buttons for released stages only, highest first, padded with blank
 * disabled buttons, and snaps it so one stage lines up. Update calls through _Update, which
 * switches between UpdateWaitDrag and UpdateAutoScroll. After a drag slows, the nearest stage is
 * picked and scrolled to; tapping a button scrolls to it faster. Positions are normalized at
 * 1/StageMax per stage, and the last position is kept in a static field so the list reopens where
 * it was left.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

///<summary>
///ステージ選択ボタン
///</summary>
public class StageButton : MonoBehaviour
{
	private CustomScrollRect _Scroll;
	/// <summary>
	/// Stays -1 until a stage is picked; in that state InitScrollPos reuses the stored static
	/// position.
	/// </summary>
	private int SelectedIndex = -1;
	private float _Speed = 1f;
	private int StageMax;
	
	private SceneData _SceneData;
	
	// スクロール位置
	private static float _ScrollPos = 0;
	
	// 毎フレーム呼ばれる
	private System.Action _Update = () => {};
	
	///<summary>初期化</summary>
	private void Start()
	{
		_Scroll = transform.parent.GetComponent<CustomScrollRect>();
		// Starts in drag-wait mode, so nothing is picked until the list settles.
		_Update = UpdateWaitDrag;
		
		_SceneData = Resources.Load<SceneData>(Define.PATH_SCENE_DATA);
		
		GameObject prefab = Resources.Load<GameObject>(Define.PATH_STAGE_SELECT);
		
		// 開放ステージ
		StageMax = Mathf.Min(Singleton<SaveManager>.Instance.Stage.ReleaseLevel, _SceneData.List.Count);
		
		// ダミー追加(5個)
		SetDummyButton(prefab, 5);
		
		// ボタン追加
		for (int i = StageMax - 1; i >= 0; i--)
		{
			GameObject instance = Instantiate(prefab);
			instance.transform.SetParent(transform, false);

			Transform child = instance.transform.FindChild("Text");
			if (child) { child.GetComponent<Text>().text = string.Format("{0}", i + 1); }
			
			Button button = instance.GetComponent<Button>();
			button.interactable = true;
			// Copied each iteration so each listener captures its own stage index.
			int no = i;
			button.onClick.AddListener(() => OnTouchStage(no));
		}
		
		// ダミー追加(4個)
		SetDummyButton(prefab, 4);
		
		// 初期スクロール位置
		StartCoroutine(InitScrollPos());
	}
	
	///<summary>更新</summary>
	private void Update()
	{
		_Update();
	}
	
	///<summary>ステージをタッチしたとき</summary>
	public void OnTouchStage(int index)
	{
		_Scroll.IsDrag = false;
		_Update = UpdateAutoScroll;
		SelectedIndex = index;
		// Taps scroll at speed 10, drag-settles at 3; at speed s one stage's distance takes 1/s
		// seconds (0.1 s or about 0.33 s).
		_Speed = 10f;
	}
	
	///<summary>スタートボタン押したとき</summary>
	public void OnTouchStart()
	{
		Debug.Log(string.Format("{0} {1}", SelectedIndex + 1, _SceneData.List[SelectedIndex].Name));
		
		_Scroll.vertical = false;
		GameManager.StageIndex = SelectedIndex;
		
		Singleton<Analytics>.Instance.Disconnect();
		
		Singleton<FadeManager>.Instance.BlackOut(0.5f, () =>
		{
			// ステージ入場
			Singleton<LifeManager>.Instance.StartStage();
			
			// 読み込み画面フラグ
			StageInit.ShowLoad = true;
			
			// 該当するシーンへのロード
			SceneData.Data data = _SceneData.List[SelectedIndex];
			Application.LoadLevel(data.Name);
		});
		
		// スクロール位置更新
		_ScrollPos = _Scroll.verticalNormalizedPosition;
	}
	
	///<summary>初期スクロール位置</summary>
	private IEnumerator InitScrollPos()
	{
		// Deferred to the end of the frame, after Start has added all buttons.
		yield return new WaitForEndOfFrame();
		
		float h = 1f / StageMax;
		// Example: StageMax 4 gives h = 0.25, so index 2 scrolls to 0.5.
		if (SelectedIndex >= 0) { _ScrollPos = h * SelectedIndex; }
		_Scroll.verticalNormalizedPosition = _ScrollPos;
	}
	
	///<summary>ダミーボタンの設置</summary>
	private void SetDummyButton(GameObject prefab, int num)
	{
		for (int i = 0; i < num; i++)
		{
			GameObject instance = Instantiate(prefab);
			instance.transform.SetParent(transform, false);

			Transform child = instance.transform.FindChild("Text");
			if (child) { child.GetComponent<Text>().text = string.Empty; }
			
			Button button = instance.GetComponent<Button>();
			button.interactable = false;
		}
	}

	///<summary>スクロールが止まるようにわざとスクロールさせない</summary>
	private void UpdateWaitDrag()
	{
		float height = 1f / StageMax;
		
		// 強制スクロール開始
		if (!_Scroll.IsDrag)
		{
			// A velocity of 300 or less counts as settling and hands over to auto-scroll.
			if (Mathf.Abs(_Scroll.velocity.y) <= 300f)
			{
				_Update = UpdateAutoScroll;
				
				// 走り幅の切り上げ位置にしないと、スクロールバーが大きいと、前にスクロールしてしまう、もしくは飛ばしてしまう
				float pos = _Scroll.verticalNormalizedPosition + (height * 0.5f);
				
				// Adding half a step rounds to the nearest stage. Example: StageMax 4 and position
				// 0.36 give (0.36 + 0.125) / 0.25 = 1.94, which picks index 1; the Min keeps the
				// result within the last stage.
				SelectedIndex = Mathf.Min((int)(pos / height), StageMax - 1);
				_Speed = 3f;
			}
		}
		
		// 最下部以上にスクロールしないように
		// ここに入ることで、速度0になるので、_Scroll.IsDragがTRUEになる
		if (_Scroll.verticalNormalizedPosition > 1f - height)
		{
			// Clamps to the last stage's position and zeroes velocity, which per the note above
			// leaves IsDrag true.
			_Scroll.verticalNormalizedPosition = 1f - height;
			_Scroll.velocity = Vector2.zero;
		}
	}
	
	///<summary>自動スクロール</summary>
	private void UpdateAutoScroll()
	{
		// ドラッグしたらUpdateコール変更
		if (_Scroll.IsDrag) { _Update = UpdateWaitDrag; return; }
		
		float height = 1f / StageMax;
		// The step scales with frame time, so the speed does not depend on frame rate.
		float plus = height * Time.deltaTime * _Speed;
		
		float scroll = SelectedIndex * height;
		float now = _Scroll.verticalNormalizedPosition;
		
		// 加算
		if (now > scroll)
		{
			now -= plus;
			
			if (now <= scroll)
			{
				now = scroll;
				// Setting IsDrag on arrival makes the next call switch back to UpdateWaitDrag.
				_Scroll.IsDrag = true;
			}
		}
		else
		{
			now += plus;
			
			if (now >= scroll)
			{
				now = scroll;
				_Scroll.IsDrag = true;
			}
		}

		_Scroll.verticalNormalizedPosition = now;
		// Zeroing velocity stops scroll inertia from pushing the view away from the position just
		// set.
		_Scroll.velocity = Vector2.zero;
	}
}
