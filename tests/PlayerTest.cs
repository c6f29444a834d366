using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Starts the player on a fresh save folder, as a new process would, and drives it by commands.</summary>
public abstract class PlayerTest : IDisposable
{
	private readonly string _Folder = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));

	protected PlayerTest()
	{
		GameManager.StageIndex = -1;
		GameManager.RetryCount = 0;
		StageInit.ShowLoad = false;
		UIHelper.IsShowUI = false;
		LifeManager.BootupDate = DateTime.MinValue;
		Player.Start(_Folder);
	}

	public void Dispose()
	{
		Engine.Reset();
		Directory.Delete(_Folder, true);
	}

	protected static SaveManager Save { get { return Singleton<SaveManager>.Instance; } }
	protected static LifeManager Life { get { return Singleton<LifeManager>.Instance; } }
	protected static SceneMenu Menu { get { return Find("Menu").GetComponent<SceneMenu>(); } }

	protected static void Do(params string[] commands)
	{
		foreach (string command in commands) { Player.Execute(command); }
	}

	/// <summary>An active object, or null.</summary>
	protected static GameObject Find(string name) { return GameObject.Find(name); }

	/// <summary>The components T of the object's children, in order.</summary>
	protected static T[] Children<T>(string name)
	{
		Transform t = Find(name).transform;
		return Enumerable.Range(0, t.childCount).Select(i => t.GetChild(i).GetComponent<T>()).ToArray();
	}

	protected static string TextOf(string name) { return Find(name).GetComponent<Text>().text; }

	protected static bool Logged(string part) { return Engine.Logs.Any(l => l.Contains(part)); }

	protected static AudioSource Bgm(SoundManager.Bgm bgm) { return Find("bgm").GetComponents<AudioSource>()[(int)bgm]; }

	/// <summary>From the title to the menu, floor 1 entered and floors up to release released.</summary>
	protected static void ToMenu(int release = 1, int life = Define.LIFE)
	{
		Save.Stage.EnterLevel = 1;
		Save.Stage.ReleaseLevel = release;
		Save.Game.Life = life;
		Save.Game.TimeStamp = life < Define.LIFE ? Life.NowTime.Ticks : 0;
		Save.Save();
		Do("tap", "wait 2");
	}

	/// <summary>From the title through the menu into floor level.</summary>
	protected static void ToStage(int level)
	{
		ToMenu(level);
		Do("tap StartButton", "tap ConfirmYes", "wait 2");
	}
}
