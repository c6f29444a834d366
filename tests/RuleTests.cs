/*
 * Each test runs on the fresh save folder the base class starts, changes saved data or moves time
 * with wait commands, then checks what the save, life, share, sound and fade code produce. Restart
 * runs startup again over the same folder, so loading, life recovery and the penalty happen as in
 * a new process.
 */
using System;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>The rules that the jobs rest on: the save file, lives, share texts, sound and the fade.</summary>
public class RuleTests : PlayerTest
{
	/// <summary>
	/// Uses the save file's own folder rather than a new one, so data saved earlier in the test is
	/// read back.
	/// </summary>
	private static void Restart() { Player.Start(Path.GetDirectoryName(Define.SAVE_FILE)); }

	[Fact]
	public void SaveFile_KeepsEachBlock_AndWritesDefaultsOverABrokenFile()
	{
		Save.Config.IsBgm = false;
		Save.Config.IsReview = true;
		Save.Game.LifeMax = 6;
		Save.Game.TimeStampMovie = 456;
		Save.Stage.ReleaseLevel = 9;
		Save.Stage.EnterLevel = 7;
		Save.Save();
		// Fresh blocks before Load prove the values come from the file, not from objects still in
		// memory.
		Save.Config = new SaveManager.ConfigData();
		Save.Game = new SaveManager.GameData();
		Save.Stage = new SaveManager.StageData();
		Save.Load();
		Assert.Equal(new object[] { false, true, 6, 456L, 9, 7 },
			new object[] { Save.Config.IsBgm, Save.Config.IsReview, Save.Game.LifeMax, Save.Game.TimeStampMovie, Save.Stage.ReleaseLevel, Save.Stage.EnterLevel });

		// Three bytes cannot be read as a save, so on restart the defaults are used and written
		// back as a whole file.
		File.WriteAllBytes(Define.SAVE_FILE, new byte[] { 2, 0, 0 });
		Restart();
		Assert.Equal(Define.LIFE, Save.Game.LifeMax);
		Assert.Equal(524, new FileInfo(Define.SAVE_FILE).Length);
	}

	[Theory]
	[InlineData(54, 55)]
	[InlineData(53, 54)]
	public void SaveFile_Version1_ReleasesFloor55OnlyAfterFloor54IsCleared(int clear, int release)
	{
		// Traced: clear 54 with release 54 loads as release 55, while clear 53 keeps 54; both load
		// as version 2.
		Save.Config.Version = 1;
		Save.Stage.ClearLevel = clear;
		Save.Stage.ReleaseLevel = 54;
		Save.Save();
		Save.Load();
		Assert.Equal(release, Save.Stage.ReleaseLevel);
		Assert.Equal(2, Save.Config.Version);
	}

	[Fact]
	public void IsPush_IsOnWithoutAFile_ElseReadsTheFile()
	{
		Save.Config.IsPush = false;
		Save.Save();
		// The flag is read from the file, so the false saved here comes back.
		Assert.False(SaveManager.IsPush());
		File.Delete(Define.SAVE_FILE);
		Assert.True(SaveManager.IsPush());
	}

	[Fact]
	public void Lives_SpendingStopsAtZero_AndKeepsTheRecoveryStart()
	{
		Assert.True(Life.SubLife());
		// The first life spent sets the recovery start, and a later spend must not move it.
		long start = Save.Game.TimeStamp;
		Assert.NotEqual(0, start);
		Do("wait 1");
		Life.SubLife();
		Assert.Equal(start, Save.Game.TimeStamp);
		Life.Life = 0;
		Assert.False(Life.SubLife());
		Assert.Equal(0, Life.Life);
	}

	[Fact]
	public void Lives_RecoverWholeIntervals_CarryThePartOne_AndStopAtTheMax()
	{
		// Worked: one life and two intervals plus 300 seconds gone gives 3 lives, with the start
		// moved forward by exactly two intervals.
		long start = Life.NowTime.Ticks - Utility.Sec2Ticks(Define.LIFE_REC_SEC * 2 + 300);
		Save.Game.Life = 1;
		Save.Game.TimeStamp = start;
		Save.Save();
		Restart();
		Assert.Equal(3, Life.Life);
		Assert.Equal(start + Utility.Sec2Ticks(Define.LIFE_REC_SEC * 2), Save.Game.TimeStamp);
		Assert.Equal(new DateTime(Save.Game.TimeStamp).AddSeconds(Define.LIFE_REC_SEC * 2), Life.GetTimeFullLife());

		// Far enough back to pass the max, so lives cap and the stamp is cleared to 0.
		Save.Game.TimeStamp = start - Utility.Sec2Ticks(Define.LIFE_REC_SEC * 10);
		Save.Save();
		Restart();
		Assert.Equal(Define.LIFE, Life.Life);
		Assert.Equal(0, Save.Game.TimeStamp);
	}

	[Fact]
	public void Lives_PenaltyAtStart_CostsALifeOnce()
	{
		// Left during a stage: a life spent on entering, the penalty still set.
		Life.SubLife();
		Save.Game.Penalty = true;
		Save.Save();
		Restart();
		Assert.Equal(Define.LIFE - 2, Life.Life);
		Assert.True(Logged("ペナルティ(ライフ -1)"));
		// The second restart costs nothing, so the penalty is cleared once used.
		Restart();
		Assert.Equal(Define.LIFE - 2, Life.Life);
	}

	[Fact]
	public void ShareComment_ClearedOrChallenging_ForEachPlatform()
	{
		Save.Stage.ClearLevel = 3;
		Save.Stage.EnterLevel = 3;
		// ClearLevel equal to EnterLevel gives the cleared text, and a higher entered floor gives
		// the challenging one.
		Assert.Equal("3階をクリアしました！ #パズル", Utility.ShareComment(Define.SHARE_TYPE.Twitter));
		Save.Stage.EnterLevel = 4;
		Assert.Equal("4階に挑戦中！", Utility.ShareComment(Define.SHARE_TYPE.Line));
		Assert.Equal(Define.SHARE_INSTAGRAM_COMMENT, Utility.ShareComment(Define.SHARE_TYPE.Instagram));
	}

	[Fact]
	public void TimeConversions()
	{
		// At 10,000,000 ticks a second, 1.5 seconds of ticks comes out as 1.
		Assert.Equal(6000000000L, Utility.Sec2Ticks(600));
		Assert.Equal(1, Utility.Ticks2Sec(15000000));
		Assert.Equal(1500L, Utility.UnixMilliseconds(new DateTime(1970, 1, 1, 0, 0, 1, 500, DateTimeKind.Utc)));
	}

	[Fact]
	public void Bgm_FadesOutAlongTheCurve_ThenStops()
	{
		Do("wait 1");
		Singleton<SoundManager>.Instance.StopBgm(1f);
		Do("wait 0.5");
		Assert.InRange(Bgm(SoundManager.Bgm.Top).volume, 0.45f, 0.55f);
		Do("wait 0.5");
		Assert.False(Bgm(SoundManager.Bgm.Top).isPlaying);
	}

	[Fact]
	public void Fade_CallsBackAtTheEnd_AndIsTransitionOnlyWhenIdle()
	{
		FadeManager fade = Singleton<FadeManager>.Instance;
		Image screen = fade.GetComponent<Image>();
		int calls = 0;
		fade.BlackOut(0.5f, () => calls++);
		// IsTransition stays false while fading and is true only after the callback, with the
		// screen fully black.
		Assert.False(fade.IsTransition);
		Assert.Equal(FadeManager.Fade.FadeOut, fade.GetFade());
		Do("wait 0.4");
		Assert.Equal(0, calls);
		Do("wait 0.2");
		Assert.Equal(1, calls);
		Assert.True(fade.IsTransition);
		Assert.Equal(1f, screen.color.a);
		// A zero-length fade calls back at once.
		fade.BlackIn(0f, () => calls++);
		Assert.Equal(2, calls);
		Assert.Equal(0f, screen.color.a);

		Do("tap", "tap");
		// Two quick taps log the start sound once.
		Assert.Single(Engine.Logs, l => l == "Sound: play Start");
	}
}
