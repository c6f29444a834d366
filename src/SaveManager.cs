/*
 * Keeps settings, life data and stage progress in one binary file and exposes them as Config, Game
 * and Stage. Each section is written into its own 256-byte slot, so Load can seek straight to each
 * one. Awake makes sure a readable file exists before others read the fields, and Load patches old
 * saves according to their version.
 */
using UnityEngine;
using System.IO;
using System;


public class SaveManager : Singleton<SaveManager> 
{
	/// <summary>
	/// This is the value every new ConfigData carries, and the one Load raises older saves to.
	/// </summary>
	private static readonly int VERSION = 2;
	private static readonly int CONFIG_SIZE = 256;
	private static readonly int GAME_SIZE = 256;


	[System.Serializable]
	public class ConfigData
	{
		public int Version = VERSION;
		public bool IsBgm =  true;
		public bool IsReview = false;
		public bool IsPush = true;
		
		public void Save( BinaryWriter w )
		{
			w.Write(Version);
			w.Write(IsBgm);
			w.Write(IsReview);
			w.Write(IsPush);
		}
		
		public void Load( BinaryReader r )
		{
			Version = r.ReadInt32();
			IsBgm =       r.ReadBoolean();
			IsReview =       r.ReadBoolean();
			IsPush =       r.ReadBoolean();
		}
	}

	[System.Serializable]
	public class GameData
	{
		public int    Life = Define.LIFE;			// 残りライフ
		public int    LifeMax = Define.LIFE; 		// ライフ上限
		public long   TimeStamp;					// 回復開始時刻
		public bool   Penalty;						// ペナルティ
		public long   TimeStampMovie;				// 広告視聴でライフ取得警告の確認時刻


		/// <summary>
		/// Writes 25 bytes, well within GAME_SIZE. Load must read the fields in exactly this order
		/// and type, so new fields belong at the end.
		/// </summary>
		public void Save( BinaryWriter w )
		{
			w.Write(Life);
			w.Write(LifeMax);
			w.Write(TimeStamp);	
			w.Write(Penalty);
			w.Write(TimeStampMovie);
		}
		
		public void Load( BinaryReader r )
		{
			Life      = r.ReadInt32();
			LifeMax      = r.ReadInt32();
			TimeStamp      = r.ReadInt64();
			Penalty      = r.ReadBoolean();
			TimeStampMovie      = r.ReadInt64();
		}
	}


	[Serializable]
	public class StageData
	{
		public int    ReleaseLevel = 1;	// 解放レベル
		public int    ClearLevel;		// クリアレベル
		public int    EnterLevel;		// 現在挑んでいるレベル
		
		public void Save( BinaryWriter w )
		{
			w.Write(ReleaseLevel);
			w.Write(ClearLevel);
			w.Write(EnterLevel);
		}
		
		public void Load( BinaryReader r )
		{
			ReleaseLevel = r.ReadInt32();
			ClearLevel = r.ReadInt32();
			EnterLevel = r.ReadInt32();
		}
	}
	


	public ConfigData Config;
	public GameData Game;
	public StageData Stage;

	[Button("Save", "セーブ")]
	public int SaveButton;
	
	[Button("Load", "ロード")]
	public int LoadButton;
	
	[Button("Reset", "リセット")]
	public int ResetButton;




	/// <summary>
	/// A missing file gets defaults first. If Load then throws, for instance on a truncated file,
	/// the defaults are rebuilt and overwrite the file.
	/// </summary>
	void Awake()
	{
		//データが無かったらデフォルトを書き込み
		if( !File.Exists( Define.SAVE_FILE ) )
		{
			InitData ();
		}

		try
		{
			Load();
		}
		catch
		{
			InitData ();
		}
	}

	// Use this for initialization
	void Start () 
	{
	}
	
	// Update is called once per frame
	void Update () 
	{		
	}


	public void Save()
	{
		using( FileStream stream = new FileStream(Define.SAVE_FILE, FileMode.Create, FileAccess.Write))
		{
			using( BinaryWriter w = new BinaryWriter(stream) )
			{
				int offset = 0;
				
				Config.Save(w);
				offset += CONFIG_SIZE;
				// Seeking past the written bytes pads the slot, so Game starts at byte 256 and
				// Stage at byte 512 whatever the earlier sections wrote.
				w.Seek (offset, SeekOrigin.Begin);

				Game.Save(w);
				offset += GAME_SIZE;
				w.Seek (offset, SeekOrigin.Begin);

				Stage.Save(w);
			}
		}
	}
	
	public void Load()
	{
		using( FileStream stream = new FileStream(Define.SAVE_FILE, FileMode.Open, FileAccess.Read))
		{
			using( BinaryReader r = new BinaryReader(stream) )
			{
				int offset = 0;
				
				Config.Load(r);
				offset += CONFIG_SIZE;
				stream.Seek(offset, SeekOrigin.Begin);


				Game.Load(r);
				offset += GAME_SIZE;
				stream.Seek (offset, SeekOrigin.Begin);


				Stage.Load(r);


				// バージョンによる自動修正
				// Each case patches saves of one old version; the new version tag reaches the disk
				// only on the next Save.
				switch (Config.Version)
				{
				// Example: a version 1 save with ClearLevel 54 and ReleaseLevel 53 gets
				// ReleaseLevel 55.
				case 1:
						// 52面クリア後に55面が解放されない不具合の修正
						if (Stage.ReleaseLevel < 55 && Stage.ClearLevel >= 54)
						{
							Stage.ReleaseLevel = 55;
						}

						Config.Version = VERSION;
						break;
				}

			}
		}
	}




	/// <summary>
	/// Unity also calls a method named Reset in the editor when the component is reset; here it
	/// only replaces the three sections with defaults, without saving.
	/// </summary>
	private void Reset()
	{
		Config = new ConfigData ();
		Game = new GameData ();
		Stage = new StageData ();
	}
	
	public void InitData()
	{
		Reset();
		Save ();
	}


	/// <summary>
	/// Reads only the Config slot straight from disk, so it works without the SaveManager instance.
	/// With no file it returns true, matching ConfigData's default.
	/// </summary>
	public static bool IsPush()
	{
		if (!File.Exists (Define.SAVE_FILE))
		{
			return true;
		}
		
		// データの取得
		SaveManager.ConfigData configData = new SaveManager.ConfigData ();
		using( FileStream	stream = new FileStream(Define.SAVE_FILE, FileMode.Open, FileAccess.Read))
		{
			using( BinaryReader r = new BinaryReader(stream) )
			{
				configData.Load(r);
			}
		}
		
		return configData.IsPush;
	}
}
