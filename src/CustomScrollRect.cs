/*
 * Extends ScrollRect with a drag flag, which MenuScroll reads to pause its easing, and with a
 * vertical range that the content is held to while dragging.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

///<summary>
///ドラッグ状態と移動範囲を持つスクロール
///</summary>
public class CustomScrollRect : ScrollRect
{
	///<summary>ドラッグ中</summary>
	public bool IsDrag { get; set; }
	
	///<summary>コンテンツ位置の範囲</summary>
	public float MinAnchorPosY { get; set; }
	public float MaxAnchorPosY { get; set; }
	
	///<summary>ドラッグ開始</summary>
	public override void OnBeginDrag(PointerEventData eventData)
	{
		// Set before the base call, so anything reacting inside it already sees the drag.
		IsDrag = true;
		base.OnBeginDrag(eventData);
	}
	
	///<summary>ドラッグ中(範囲の外には出さない)</summary>
	public override void OnDrag(PointerEventData eventData)
	{
		base.OnDrag(eventData);
		
		Vector2 pos = content.anchoredPosition;
		// Max then Min: with a range of 0 to 800, a y of -50 becomes 0 and a y of 900 becomes 800;
		// both bounds start at 0, so until they are set the content stays at 0.
		pos.y = Mathf.Min(Mathf.Max(pos.y, MinAnchorPosY), MaxAnchorPosY);
		content.anchoredPosition = pos;
	}
	
	///<summary>ドラッグ終了</summary>
	public override void OnEndDrag(PointerEventData eventData)
	{
		base.OnEndDrag(eventData);
		IsDrag = false;
	}
}
