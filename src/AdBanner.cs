/*
 * Shows and hides an ad slot by switching its own object on and off; AdRectangle inherits both.
 */
using UnityEngine;

///<summary>
///バナー広告の表示枠(広告ネットワークは無いので枠は空のまま)
///</summary>
public class AdBanner : MonoBehaviour
{
	///<summary>表示</summary>
	public void Show()
	{
		gameObject.SetActive(true);
	}
	
	///<summary>非表示</summary>
	public void Hide()
	{
		gameObject.SetActive(false);
	}
}
