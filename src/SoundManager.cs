/*
 * Plays background music and sound effects from AudioSources on child objects named bgm and se,
 * indexed by the Bgm and Se enum values. Only the object that Instance resolves to survives, and
 * it persists across scene loads. PlayBgm and StopBgm set a fade state that UpdateBgm advances
 * every frame along BgmCurve. Every volume UpdateBgm sets is multiplied by BgmConfigVolume, which
 * Start sets to 1 or 0 from the saved IsBgm setting.
 */
using UnityEngine;
using System.Collections.Generic;

public class SoundManager : Singleton<SoundManager>
{
	public enum Bgm
	{
		Top,
		Menu,
		Game,
		None,
	}
	public enum Se
	{
		Decide,		// 決定
		Cancel,		// キャンセル
		Start,		// スタート
		Bomb,		// 爆弾
		BombCountdown,	// カウントダウン
		Crystal,			// アイテム
		Tap,				// タップ
		Clear,				// クリア
	}

	private enum VolumeFade
	{
		None,
		In,
		Out,
	}
	
	public AnimationCurve BgmCurve;
	
	private float _BgmFadeTime = 0;
	private VolumeFade _BgmVolFade = VolumeFade.None;
	private float _BgmCurveTimer = 0;
	
	private readonly string NameBgmObj = "bgm";
	private readonly string NameSeObj = "se";
	

	
	/// <summary>
	/// BGMリスト
	/// </summary>
	private List<AudioSource> _Bgm = new List<AudioSource>();
	

	
	/// <summary>
	/// 効果音リスト
	/// </summary>
	private List<AudioSource> _Se = new List<AudioSource>();
	
	/// <summary>
	/// 現在のBGM
	/// </summary>
	private AudioSource _CurrentBgm; 
	
	
	/// <summary>
	/// BGM初期音量
	/// </summary>
	private float _DefaultBgmVolume = 1.0f; 
	
	
	/// <summary>
	/// 再生中のBGM
	/// </summary>
	private int _PlayingBgm = ( int )Bgm.None;
	public Bgm PlayingBgm { get { return ( Bgm )_PlayingBgm; } } 

	public float BgmConfigVolume { get; set; }

	
	/// <summary>
	/// シングルトン
	/// </summary>
	void Awake()
	{
		
		// 既に存在していたら自身を破棄する
		if(this != Instance)
		{
			// This one-argument call resolves to UnityEngine.Object.Destroy and removes the
			// duplicate's whole GameObject; it is not the Singleton's cache-clearing Destroy.
			Destroy(this.gameObject);
			
			return;
		}
		
		// シーンが遷移してもインスタンスを保持する
		DontDestroyOnLoad(this.gameObject);
		
		
		// Transform 取得
		Transform t;
		t = transform.FindChild( NameBgmObj );
		// Component order on the bgm child must match the Bgm enum, because PlayBgm indexes this
		// list by enum value; Top, Menu and Game need three sources.
		AudioSource[] audios = t.GetComponents<AudioSource>();
		foreach( AudioSource obj in audios )
		{
			_Bgm.Add( obj );
		}

		
		t = transform.FindChild( NameSeObj );
		audios = t.GetComponents<AudioSource>();
		foreach( AudioSource obj in audios )
		{
			_Se.Add( obj );
		}
	}
	
	
	
	
	/// <summary>
	/// 初期化
	/// </summary>
	void Start () 
	{
		// BGM設定ファイルの適用
		BgmConfigVolume = ( Singleton<SaveManager>.Instance.Config.IsBgm ? 1.0f : 0.0f );

	}
	
	

	/// <summary>
	/// 定期更新
	/// </summary>
	void Update () 
	{
		UpdateBgm();
		UpdateSe();
	}
	

	
	/// <summary>
	/// BGMを再生する
	/// </summary>
	/// <param name="time">Time.</param>
	public void PlayBgm( Bgm bgm, float time )
	{
		// 音楽のない画面
		if( bgm == Bgm.None )
		{
			return;
		}
		
		
		// 既に鳴らしていたら止める
		if( _CurrentBgm != null )
		{
			_CurrentBgm.Stop();
		}

		
		// 鳴らす曲の設定
		_PlayingBgm = ( int )bgm;
		_CurrentBgm = _Bgm[_PlayingBgm];

		_CurrentBgm.Play();

		
		// フェードの設定
		// フェードあり
		if( time > 0.0f )
		{
			// The fade-in starts silent, and UpdateBgm raises the volume. Example: a time of 2
			// gives a rate of 0.5 per second, so at 60 frames per second the timer reaches 1 after
			// about 120 frames.
			_CurrentBgm.volume = 0.0f;
			_BgmCurveTimer = 0;
			_BgmVolFade = VolumeFade.In;
			_BgmFadeTime = time;
		}
		// フェード無し
		else
		{
			_CurrentBgm.volume = _DefaultBgmVolume * BgmConfigVolume;
		}
	}
	
	
	
	/// <summary>
	/// BGMを止める
	/// </summary>
	/// <param name="time">Time.</param>
	public void StopBgm( float time )
	{
		// BGM再生無し
		_PlayingBgm = 0;
		
		// 設定でBGMオフの場合は処理なし
		if( Singleton<SaveManager>.Instance.Config.IsBgm ) 
		{
			
			// フェードの設定
			// フェードあり
			if( time > 0.0f )
			{
				// The playing index was just set to 0, which is not Bgm.None, so UpdateBgm keeps
				// running and plays BgmCurve backwards until it stops the source.
				_BgmCurveTimer = 0.0f;
				_BgmVolFade = VolumeFade.Out;
				_BgmFadeTime = time;
			}
			// フェードなし
			else
			{
				_CurrentBgm.Stop();
			}
		}
	}


	/// <summary>
	/// BGM 一時停止
	/// </summary>
	public void PauseBgm()
	{
		// Bgm.None is the starting value, so this guard also keeps a pause before the first
		// PlayBgm from touching a null _CurrentBgm.
		if( _PlayingBgm == ( int )Bgm.None )
		{
			return;
		}

		_CurrentBgm.Pause();
	}
	

	/// <summary>
	/// BGM 一時停止解除
	/// </summary>
	public void ResumeBgm()
	{
		if( _PlayingBgm == ( int )Bgm.None ) 
		{
			return;
		}
		
		_CurrentBgm.UnPause();
	}


	
	/// <summary>
	/// SEを再生する
	/// </summary>
	/// <param name="type">Type.</param>
	public void PlaySe( Se type )
	{
		// 設定でBGMオフの場合は処理なし
		if( !Singleton<SaveManager>.Instance.Config.IsBgm ) 
		{
			return;
		}

		try 
		{
			// An Se value with no matching source on the se child throws here, and the exception
			// is ignored.
			_Se[( int )type].Play();
		} 
		catch
		{
		}
	}
	

	
	/// <summary>
	/// BGMの更新
	/// </summary>
	private void UpdateBgm()
	{
		if( _PlayingBgm == ( int )Bgm.None ) 
		{
			return;
		}

		// Unity's bool conversion treats a destroyed AudioSource as false, so a removed source is
		// skipped as well.
		if( !_CurrentBgm ) 
		{
			return;
		}

		
		// 音量フェード計算
		float vol = 0.0f;
		
		switch( _BgmVolFade )
		{
			// フェードイン
		case VolumeFade.In:
			float bgmFadeRate = 1.0f / _BgmFadeTime;
			_BgmCurveTimer += Time.deltaTime * bgmFadeRate;
			if( _BgmCurveTimer >= 1.0f )
			{
				_BgmCurveTimer = 1.0f;
				
				_BgmVolFade = VolumeFade.None;
			}
			
			float fadeInVol = BgmCurve.Evaluate(_BgmCurveTimer);
			vol = fadeInVol * _DefaultBgmVolume; 
			break; 
			
			
			
			// フェードアウト
		case VolumeFade.Out:
			float bgmFadeOutRate = 1.0f / _BgmFadeTime;
			_BgmCurveTimer += Time.deltaTime * bgmFadeOutRate;
			if( _BgmCurveTimer >= 1.0f )
			{
				_BgmCurveTimer = 1.0f; 
				
				_BgmVolFade = VolumeFade.None;
				
				_CurrentBgm.Stop();
			}
			
			float fadeOutVol = BgmCurve.Evaluate( 1.0f - _BgmCurveTimer );
			vol = fadeOutVol * _DefaultBgmVolume; 
			break; 
			
			
			// どちらでもない
		default:
			// With no fade running, a stopped or finished source drops to volume 0, and a playing
			// one returns to the default volume.
			if (_CurrentBgm.isPlaying)
			{			
				vol = _DefaultBgmVolume; 
			}
			
			break;
		}
		
		
		
		_CurrentBgm.volume = vol * BgmConfigVolume;
	}
	
	

	/// <summary>
	/// 効果音の更新
	/// </summary>
	private void UpdateSe()
	{

	}
}
