using UnityEngine;
using System;

public class LifeManager : Singleton<LifeManager>
{
	/// <summary>
	/// BootupDate and BootupRealtime pair a wall-clock time with realtimeSinceStartup read at the
	/// same moment; both are static, so the first Start sets them once per run and later instances
	/// reuse them.
	/// </summary>
	public static System.DateTime BootupDate = DateTime.MinValue; 
	public static float BootupRealtime { get; set; } 

	/// <summary>
	/// ライフ
	/// </summary>
	public int Life { get; set; }


	/// <summary>
	/// ライフの値の上限
	/// </summary>
	public int LifeMax { get; set; }


	/// <summary>
	/// 回復までの残り時間
	/// </summary>
	public int LifeRestSec { get; set; }


	/// <summary>
	/// 現在日時計算
	/// </summary>
	public DateTime NowTime 
	{
		// Current time is the boot wall-clock plus real elapsed seconds, so changing the device
		// clock after launch does not move it.
		get { return BootupDate.AddSeconds (Time.realtimeSinceStartup - BootupRealtime); }
	}

	/// <summary>
	/// 回復開始時点
	/// </summary>
	private long _RecovaryStartTime;



	/// <summary>
	/// Starts as an empty delegate so Start can invoke it with no null check; SetCheckPenalty
	/// appends to it.
	/// </summary>
	private event Action _Start = () => {};


	/// <summary>
	/// 初期化
	/// </summary>
	void Start()
	{
		// Life and LifeMax come from the save data, so SaveManager must already be loaded before
		// this Start runs.
		Life = Singleton<SaveManager>.Instance.Game.Life;
		LifeMax = Singleton<SaveManager>.Instance.Game.LifeMax;

		// 起動時間取得
		if( BootupDate == DateTime.MinValue)
		{
			BootupDate = DateTime.Now;
			BootupRealtime = Time.realtimeSinceStartup;
		}

		// Queued callbacks such as the penalty run before the recovery time is read and recovery
		// is applied.
		_Start();

		// セーブデータの回復可能時間
		this._RecovaryStartTime = Singleton<SaveManager>.Instance.Game.TimeStamp;
		// Applies recovery for time that passed while the app was closed, measured from the saved
		// start tick.
		CalcLifeTime();
	}



	/// <summary>
	/// 定期更新
	/// </summary>
	void Update()
	{
		if( Life < LifeMax )
		{
			// 時間を確認してライフの増減
			CalcLifeTime();
			
			// 次回復時間
			TimeSpan span = new TimeSpan( this.NowTime.Ticks - _RecovaryStartTime );
			LifeRestSec = Utility.Ticks2Sec( span.Ticks );
			// Elapsed time at or past one interval shows a full interval; otherwise this counts
			// down the seconds left.
			if( LifeRestSec >= Define.LIFE_REC_SEC )
			{
				LifeRestSec = Define.LIFE_REC_SEC;
			}
			else
			{
				LifeRestSec = Define.LIFE_REC_SEC - LifeRestSec;
			}
		}
	}


	/// <summary>
	/// 回復時間の計算
	/// </summary>
	private void CalcLifeTime()
	{
		// 回復不要なら判定しない
		if( Life >= LifeMax )
		{
			return;
		}


		// 時差をライフ数に変換する
		long span = new TimeSpan( this.NowTime.Ticks - _RecovaryStartTime ).Ticks;
		// Whole intervals passed, truncated; with a 600 s interval, 1500 s elapsed gives 2.
		int recLife = (int)( span / Utility.Sec2Ticks( Define.LIFE_REC_SEC ) );
	

		// ライフ回復
		if( recLife > 0 )
		{
			AddLife( recLife );
		}
	}




	/// <summary>
	/// ライフの減少
	/// </summary>
	public bool SubLife()
	{
		if( Life <= 0 )
		{
			return false;
		}

		Life --;

		// 回復開始時刻の記録
		if( _RecovaryStartTime == 0)
		{
			// The start time is kept only when none is recorded, so a later life spent during
			// recovery does not restart the countdown.
			_RecovaryStartTime = this.NowTime.Ticks;
            Singleton<SaveManager>.Instance.Game.TimeStamp = _RecovaryStartTime;
		}


		// ペナルティ解除
		Singleton<SaveManager>.Instance.Game.Penalty = false;
		
		// セーブデータの上書き
		Singleton<SaveManager>.Instance.Game.Life = Life;
		Singleton<SaveManager>.Instance.Save();

		return true;
	}

	
	/// <summary>
	/// ライフの増加
	/// </summary>
	/// <param name="num">Number.</param>
	public void AddLife( int num )
	{
		// 回復不要
		if( Life >= LifeMax )
		{
			return;
		}

		// ライフの加算
		Life += num;

		// 上限を超えている場合
		if( Life >= LifeMax )
		{
			Life = LifeMax;

			// 回復開始時刻を削除
			_RecovaryStartTime = 0;
			Singleton<SaveManager>.Instance.Game.TimeStamp = 0;
		}
		else
		{
			// Moves the start forward by exactly the intervals used, so a partial interval carries
			// over into the next one.
			_RecovaryStartTime += Utility.Sec2Ticks( Define.LIFE_REC_SEC ) * num;
			Singleton<SaveManager>.Instance.Game.TimeStamp = _RecovaryStartTime;
		}

		// セーブデータの上書き
		Singleton<SaveManager>.Instance.Game.Life = Life;
		Singleton<SaveManager>.Instance.Save();
	} 


	/// <summary>
	/// FullLifeの状態
	/// </summary>
	public void FullLife()
	{
		// ライフ回復
		Life = LifeMax;
		
		// 回復開始時刻を削除
		_RecovaryStartTime = 0;
		
		
		// ペナルティ解除
		Singleton<SaveManager>.Instance.Game.Penalty = false;
		
		
		// セーブデータの上書き
		Singleton<SaveManager>.Instance.Game.TimeStamp = 0;
		Singleton<SaveManager>.Instance.Game.Life = Life;
		Singleton<SaveManager>.Instance.Save();
	}


	/// <summary>
	/// ステージを選択した時に呼ばれる.
	/// </summary>
	public void StartStage()
	{
		// The result is ignored, so a stage can still be entered at zero lives.
		SubLife();
	}


	/// <summary>
	/// ペナルティ
	/// ライフ - 1
	/// </summary>
	public void SetCheckPenalty()
	{
		// Runs inside LifeManager.Start so the penalty applies after the saved life is loaded; it
		// must be registered before that Start.
		_Start += () => 
		{ 
			if( Singleton<SaveManager>.Instance.Game.Penalty )
			{
				Life --;
				// Keeps the life at zero or above when the penalty hits an empty count.
				Life = Math.Max( Life, 0 );
				
				// 回復開始時刻の記録
				if( Singleton<SaveManager>.Instance.Game.TimeStamp == 0 )
				{
					Singleton<SaveManager>.Instance.Game.TimeStamp = this.NowTime.Ticks;
				}
				
				// ペナルティ解除
				Singleton<SaveManager>.Instance.Game.Penalty = false;
				
				// セーブデータの上書き
				Singleton<SaveManager>.Instance.Game.Life = Life;
				Singleton<SaveManager>.Instance.Save();
				
				Debug.Log( "ペナルティ(ライフ -1)" );
			}
		};
	}


	/// <summary>
	/// ライフが上限に達しているか
	/// </summary>
	/// <returns><c>true</c>, if life is at its maximum, <c>false</c> otherwise.</returns>
	public bool IsFullLife()
	{
		return Life >= LifeMax;
	}

	/// <summary>
	/// 上限に達する時刻を取得する
	/// </summary>
	/// <returns>The time full life.</returns>
	public DateTime GetTimeFullLife()
	{
		int recLife = LifeMax - Life;
		int sec = recLife * Define.LIFE_REC_SEC;

		// With no recovery running the start is zero, so the result is a time near
		// DateTime.MinValue.
		DateTime time = new DateTime( _RecovaryStartTime );
		time = time.AddSeconds( sec );

		return time;
	}
}
