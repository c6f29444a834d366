/*
 * Keeps the latest awakened instance in a static field so the static Show and Hide reach the
 * loaded scene's banner; AdGame inherits this.
 */
using UnityEngine;

///<summary>
///メニューのハーフバナー(読み込まれたシーンのもの)
///</summary>
public class AdHalfBannerMenu : MonoBehaviour
{
	public AdBanner Banner;
	
	private static AdHalfBannerMenu _Current;
	
	///<summary>初期化</summary>
	private void Awake()
	{
		_Current = this;
	}
	
	///<summary>表示</summary>
	public static void Show()
	{
		// A destroyed instance tests false in Unity, so calls made after its scene unloads do
		// nothing.
		if (_Current)
		{
			_Current.Banner.Show();
		}
	}
	
	///<summary>非表示</summary>
	public static void Hide()
	{
		if (_Current)
		{
			_Current.Banner.Hide();
		}
	}
}
