/*
 * Fades a full-screen black Image in or out over a given time and then calls one callback. Begin
 * sets the start alpha and arms the fade, Update steps the alpha each frame, and End snaps it to
 * the end value and runs the callback. The first instance survives scene loads.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

///<summary>
///画面のフェード(全画面の黒い画像)
///</summary>
public class FadeManager : Singleton<FadeManager>
{
	public enum Fade
	{
		None,
		FadeIn,
		FadeOut,
	}
	
	/// <summary>
	/// Fetched in Awake, so the Image must already be on the object when this component is added,
	/// as BuildManagers arranges.
	/// </summary>
	private Image _Image;
	private Fade _Fade = Fade.None;
	private bool _IsFading = false;
	private float _Sec;
	private Action _Callback;
	
	///<summary>フェード中でなければ true</summary>
	public bool IsTransition { get { return !_IsFading; } }
	
	///<summary>シングルトン</summary>
	private void Awake()
	{
		// 既に存在していたら自身を破棄する
		if (this != Instance)
		{
			Destroy(gameObject);
			return;
		}
		
		DontDestroyOnLoad(gameObject);
		_Image = GetComponent<Image>();
		SetAlpha(0f);
	}
	
	///<summary>更新</summary>
	private void Update()
	{
		if (!_IsFading)
		{
			return;
		}
		
		// Alpha moves by 1/_Sec per second: with _Sec 0.5 and a 0.1 s frame, the step is 0.2, so a
		// full fade takes about five frames.
		float step = Time.deltaTime / _Sec;
		float alpha = _Image.color.a + (_Fade == Fade.FadeOut ? step : -step);
		
		// Reaching or passing either end stops the fade, and End sets exactly 0 or 1 instead of
		// the overshoot.
		if (alpha >= 1f || alpha <= 0f)
		{
			End();
		}
		else
		{
			SetAlpha(alpha);
		}
	}
	
	///<summary>暗転する(透明→黒)</summary>
	public void BlackOut(float sec, Action cb)
	{
		Begin(Fade.FadeOut, sec, cb);
	}
	
	///<summary>明転する(黒→透明)</summary>
	public void BlackIn(float sec, Action cb)
	{
		Begin(Fade.FadeIn, sec, cb);
	}
	
	///<summary>最後に指定したフェード</summary>
	public Fade GetFade()
	{
		return _Fade;
	}
	
	///<summary>フェード開始</summary>
	private void Begin(Fade fade, float sec, Action cb)
	{
		_Fade = fade;
		_Sec = sec;
		_Callback = cb;
		_IsFading = true;
		SetAlpha(fade == Fade.FadeOut ? 0f : 1f);
		
		// 0秒ならすぐに終わる
		if (sec <= 0f)
		{
			// A zero or negative time ends the fade before Update could divide by it, so the
			// callback runs inside BlackOut or BlackIn itself.
			End();
		}
	}
	
	///<summary>フェード終了</summary>
	private void End()
	{
		_IsFading = false;
		SetAlpha(_Fade == Fade.FadeOut ? 1f : 0f);
		
		// The callback is cleared before it runs, so a callback that starts a new fade keeps the
		// callback that new fade set.
		Action cb = _Callback;
		_Callback = null;
		if (cb != null)
		{
			cb();
		}
	}
	
	///<summary>透明度の設定</summary>
	private void SetAlpha(float alpha)
	{
		Color col = _Image.color;
		col.a = alpha;
		_Image.color = col;
	}
}
