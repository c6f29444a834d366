/*
 * Keeps the floor list on the selected floor. Each frame outside a drag, it eases the content
 * toward that floor. When something other than this list has moved the content, it first makes the
 * nearest floor the selection. _LastPosY is how it tells its own moves from others.
 */
using UnityEngine;
using System.Collections;

///<summary>
///階のスクロールリスト
///</summary>
public class MenuScroll : MonoBehaviour
{
	public SceneMenu Menu;
	
	///<summary>1階の高さ</summary>
	protected float _PrefabHeight;
	///<summary>1階目の位置</summary>
	protected float _Offset;
	protected CustomScrollRect _Scroll;
	
	///<summary>最後にこのリストが置いた位置(違えばドラッグされた)</summary>
	private float _LastPosY;
	
	///<summary>初期化</summary>
	public virtual void Start()
	{
		// The scroll must sit on the direct parent, which is how BuildMenu places Floors under
		// FloorList.
		_Scroll = transform.parent.GetComponent<CustomScrollRect>();
	}
	
	///<summary>更新</summary>
	private void Update()
	{
		if (_Scroll.IsDrag)
		{
			return;
		}
		
		Vector2 pos = _Scroll.content.anchoredPosition;
		
		// ドラッグが終わったら、一番近い階に止める
		if (pos.y != _LastPosY)
		{
			// Picks the nearest floor, clamped to valid indexes: with _Offset 100, _PrefabHeight
			// 200 and y 530, (530 − 100) / 200 = 2.15 rounds to 2.
			int index = Mathf.RoundToInt((pos.y - _Offset) / _PrefabHeight);
			OnTouch(Mathf.Min(Mathf.Max(index, 0), Menu.StageMax - 1));
		}
		
		// 選択している階へスクロール
		float target = GetScrollPos(Menu.SelectedIndex);
		// Closes 30% of the gap each frame: from 530 toward 500 gives 521. Once within 1 unit it
		// snaps, so it comes to rest exactly.
		pos.y += (target - pos.y) * 0.3f;
		if (Mathf.Abs(target - pos.y) < 1f)
		{
			pos.y = target;
		}
		SetScrollPos(pos);
	}
	
	///<summary>階をタッチしたとき</summary>
	public void OnTouch(int index)
	{
		Menu.SelectedIndex = index;
	}
	
	///<summary>初期スクロール位置</summary>
	protected IEnumerator InitScrollPos()
	{
		// 1フレーム待って、大きさが決まってから
		yield return null;
		
		Vector2 pos = _Scroll.content.anchoredPosition;
		pos.y = GetScrollPos(Menu.SelectedIndex);
		SetScrollPos(pos);
	}
	
	///<summary>階の位置</summary>
	private float GetScrollPos(int index)
	{
		// _Offset and _PrefabHeight are protected and never written here, so derived classes must
		// set them.
		return _Offset + (_PrefabHeight * index);
	}
	
	///<summary>位置の設定</summary>
	private void SetScrollPos(Vector2 pos)
	{
		_Scroll.content.anchoredPosition = pos;
		_LastPosY = pos.y;
	}
}
