/*
 * Runs rewarded video ads through AdstirVideoReward as a persistent singleton. Awake wires the SDK
 * callbacks and starts preloading. Show marks a pending request and either plays the video at once
 * or loads it, in which case OnLoad plays it. Update treats a pending request that has not started
 * within 5 seconds as a load failure. The SDK callbacks reset the load and pending flags, forward
 * events to Obj through SendMessage, pause or resume the BGM, and run the Show callback on
 * completion or failure.
 */
using System;
using UnityEngine;

public class VideoManager : Singleton<VideoManager> {

	private const float WaitLoadingSec = 5.0f;

	public GameObject Obj { get; set; }

	private bool _IsLoad = false;	// ロード完了したかどうか.
	public bool IsLoad { get { return _IsLoad; } }

	private Action _CallbackComplate;
	
	private bool _IsPrepareShow = false;	// 見るボタンを押したかどうか.
	private float _WaitLoadingTimer = 0.0f;
	private bool _IsPlay = false;
	
	void Awake(){
		
		// Only the registered instance continues, so SDK handlers are wired once.
		if (Singleton<VideoManager>.Instance != this){
			Destroy(gameObject);
			return;
		}
		
		DontDestroyOnLoad(gameObject);

		AdstirVideoReward.SetMediaUserID("media.user@example.com");
		
		AdstirVideoReward.Init(Define.ADSTIR_MEDIA_ID, new int[]{ Define.ADSTIR_SPOT });
		
		// Handlers are assigned before the first Load, so its result reaches OnLoad or
		// OnFailToLoad.
		AdstirVideoReward.OnLoad = this.OnLoad;
		AdstirVideoReward.OnFailToLoad = this.OnFailToLoad;
		AdstirVideoReward.OnComplete = this.OnComplete;
		AdstirVideoReward.OnCancel = this.OnCancel;
		AdstirVideoReward.OnClose = this.OnClose;
		AdstirVideoReward.OnStart = this.OnStart;
		
		Load();
    }

    // Use this for initialization
    void Start(){
    }

    void Update(){

		if( _IsPrepareShow ){
			
			_WaitLoadingTimer += Time.deltaTime;
			// OnFailToLoad is called with spot -1. It clears _IsPrepareShow, which ends this timer
			// check.
			if(_WaitLoadingTimer >= WaitLoadingSec){
				this.OnFailToLoad(-1);
			}
		}
    }

    public void Load(){

		if(!_IsLoad){
			AdstirVideoReward.Load(Define.ADSTIR_SPOT);
		}
	}

    public void Show(Action cb = null){

		// 二重呼び出しを阻止
		if(_IsPrepareShow){
			return;
		}

		_IsPrepareShow = true;
		_WaitLoadingTimer = 0.0f;

		// If nothing is loaded yet, OnLoad plays the video later because _IsPrepareShow is now
		// set.
		if(_IsLoad){
			Play();
		}else{
			Load();
		}

		// The callback runs once in OnComplete or OnFailToLoad (including the timeout) and is then
		// cleared. OnCancel and OnClose leave it in place.
		_CallbackComplate = cb;
	}

	void Play(){
	
		_IsPlay = true;
		AdstirVideoReward.Show(Define.ADSTIR_SPOT);
	}

	// CallBack.
	void OnStart(int spot){
		
		UnityEngine.Debug.Log("Adstir OnStart.");
		
		if(Obj != null)
			Obj.SendMessage("CB_Start");

		// Clearing the pending flag here stops the 5-second timeout once playback begins.
		this._IsPrepareShow = false;

        SoundManager.Instance.PauseBgm();
    }
	
	void OnLoad(int spot){

		UnityEngine.Debug.Log("Adstir OnLoad.");
		
		this._IsLoad = true;
		
		if(Obj != null)
			Obj.SendMessage("CB_Load");
		
		if(this._IsPrepareShow){
			this.Play();
		}
	}
	
	void OnFailToLoad(int spot){
		
		Debug.Log("Adstir OnFailToLoad.");

		this._IsLoad = false;
		this._IsPrepareShow = false;
		
		if(Obj != null)
			Obj.SendMessage("CB_FailToLoad");
		
		if(_CallbackComplate != null){
			_CallbackComplate();
			_CallbackComplate = null;
		}
	}

	void OnComplete(int spot){
		
		UnityEngine.Debug.Log("Adstir OnComplete.");
		
		this._IsLoad = false;
		this._IsPrepareShow = false;

		if(Obj != null)
			Obj.SendMessage("CB_Complete");

		if( _CallbackComplate != null ){
			_CallbackComplate();
			_CallbackComplate = null;
		}
	}
	
	void OnCancel(int spot){

		Debug.Log("Adstir OnCancel.");
		
		this._IsLoad = false;
		this._IsPrepareShow = false;

		if(Obj != null)
			Obj.SendMessage("CB_Cancel");

        SoundManager.Instance.ResumeBgm();
    }
	
	void OnClose(int spot){
		
		Debug.Log("Adstir OnClose.");

		this._IsLoad = false;
		this._IsPrepareShow = false;
		
		// Starts preloading the next video as soon as the current one closes.
		this.Load();
		
		if(Obj != null)
			Obj.SendMessage("CB_Close");

        SoundManager.Instance.ResumeBgm();
    }

    
	/// <summary>
	/// One-shot query: returns true once after each Play, then false until the next Play.
	/// </summary>
	public bool IsPlay(){
	
		if(this._IsPlay){
			this._IsPlay = false;
			return true;
		}
		
		return this._IsPlay;
	}
}
