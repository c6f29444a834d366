/*
 * Runs each job as a user would, through typed commands given to Do such as tap, back, wait, drag,
 * send, pause, resume and push, then checks scene names, on-screen texts, sound state, saved data
 * and logged lines. Most tests first reach the menu or a floor through ToMenu or ToStage. Several
 * set Save fields and call Save.Save before acting, or call Save.Load afterwards to read back what
 * was written. Ads, sharing, the store and notifications are seen only as lines in Engine.Logs,
 * which Engine.Log fills.
 */
using System;
using System.IO;
using System.Linq;
using Parse;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>Each job as a user runs it, through the player's scenes and typed commands.</summary>
public class JobTests : PlayerTest
{
	[Fact]
	public void Title_FadesInBgm_TogglesExitMenu_AndOpensMenuOnTap()
	{
		Assert.True(Bgm(SoundManager.Bgm.Top).isPlaying);
		Assert.True(Bgm(SoundManager.Bgm.Top).volume < 0.1f);
		Do("wait 1", "back");
		Assert.Equal(1f, Bgm(SoundManager.Bgm.Top).volume);
		Assert.NotNull(Find("ExitMenu"));
		Do("tap", "wait 1");
		Assert.NotNull(Find("ExitMenu"));
		Do("back");
		Assert.Null(Find("ExitMenu"));
		Do("back", "tap ExitNo", "wait 1");
		Assert.Null(Find("ExitMenu"));
		Assert.Equal("top", Engine.SceneName);

		ToMenu();
		Assert.Equal("menu", Engine.SceneName);
		Assert.False(Bgm(SoundManager.Bgm.Top).isPlaying);

		Player.Start(Path.GetDirectoryName(Define.SAVE_FILE));
		Do("back", "tap ExitYes");
		Assert.True(Engine.HasQuit);
	}

	[Fact]
	public void Menu_ShowsLivesFloorsAndBanners_SelectsDragsAndStartsAFloor()
	{
		Save.Stage.EnterLevel = 1;
		Save.Stage.ReleaseLevel = 3;
		Save.Save();
		Do("tap", "wait 1");
		Assert.Null(Find("Banner"));
		Do("wait 1");
		Assert.NotNull(Find("Banner"));
		Assert.NotNull(Find("HalfBanner"));
		Assert.Equal("5", TextOf("TextLife"));
		Assert.Equal("FULL", TextOf("TextLifeTime"));
		MenuStageFloor[] floors = Children<MenuStageFloor>("Floors").Where(f => f.Button.gameObject.activeSelf).ToArray();
		// Buttons are listed top floor first, so the expected labels run "55", "54" and on down to
		// "1".
		Assert.Equal(Enumerable.Range(1, 55).Reverse().Select(n => n.ToString()), floors.Select(f => f.Text.text));
		Assert.Equal(54, floors.Count(f => f.Lock.activeSelf));
		Assert.All(floors, f => Assert.Null(f.Thumbnail.sprite));
		// SelectedIndex counts from 0. Here 2 is floor 3, the highest released, and tapping 2
		// gives 1, which is floor 2.
		Assert.Equal(2, Menu.SelectedIndex);

		Do("tap 2", "wait 1");
		Assert.Equal(1, Menu.SelectedIndex);
		// A drag of 250 moves the selection from floor 2 to floor 3. The list then comes to rest
		// with Floors 480 above CustomScrollRect.MinAnchorPosY.
		Do("drag FloorList 250", "wait 1");
		Assert.Equal(2, Menu.SelectedIndex);
		Assert.Equal(Find("Floors").GetComponent<RectTransform>().anchoredPosition.y, Find("FloorList").GetComponent<CustomScrollRect>().MinAnchorPosY + 480);

		Do("tap StartButton");
		Assert.Equal("3階に挑戦しますか？", TextOf("ConfirmUIText"));
		Do("tap ConfirmNo");
		Assert.Null(Find("ConfirmUI"));
		Do("tap StartButton", "tap ConfirmYes", "wait 1");
		Assert.Equal("stage03", Engine.SceneName);
		Assert.Equal(4, Life.Life);
	}

	[Fact]
	public void Menu_UnreleasedFloorDoesNothing_NoLifeOpensVideo_ResumeShowsInterstitial()
	{
		ToMenu(1, 0);
		Do("tap 2");
		Assert.False(Find("StartButton").GetComponent<Button>().interactable);
		// Sending OnTouchStart straight to Menu bypasses the disabled button. This checks that the
		// handler itself opens neither dialog for an unreleased floor.
		Do("send Menu OnTouchStart");
		Assert.Null(Find("ConfirmUI"));
		Assert.Null(Find("MovieUI"));
		Do("tap 1", "tap StartButton");
		Assert.NotNull(Find("MovieUI"));
		Do("pause", "resume");
		Assert.True(Logged("Nend: interstitial shown"));
	}

	[Fact]
	public void Menu_FirstVisit_GoesStraightIntoFloor1()
	{
		Do("tap", "wait 1");
		Assert.Equal("stage01", Engine.SceneName);
		Assert.Equal(4, Life.Life);
		Do("wait 1");
		Assert.Equal(1, Save.Stage.EnterLevel);
	}

	[Fact]
	public void Lives_ComeBackAfterGameTime_AndAcrossARestart()
	{
		ToMenu(1, 4);
		// Remaining seconds are shown as minutes and zero-padded seconds. For example, 1799 gives
		// 1799 / 60 = 29 and 1799 % 60 = 59, so "29:59".
		Assert.Equal(string.Format("{0}:{1:00}", Life.LifeRestSec / 60, Life.LifeRestSec % 60), TextOf("TextLifeTime"));
		Assert.InRange(Life.LifeRestSec, Define.LIFE_REC_SEC - 3, Define.LIFE_REC_SEC - 1);
		// One second short of the countdown still shows 4, and the next second brings back the
		// fifth life, so lives recover on game time.
		Do("wait " + (Life.LifeRestSec - 1));
		Assert.Equal("4", TextOf("TextLife"));
		Do("wait 1");
		Assert.Equal("5", TextOf("TextLife"));

		// A life spent, the app closed, and a recovery's worth of real time passed.
		Life.SubLife();
		Save.Game.TimeStamp = DateTime.Now.AddSeconds(-Define.LIFE_REC_SEC).Ticks;
		Save.Save();
		LifeManager.BootupDate = DateTime.MinValue;
		Player.Start(Path.GetDirectoryName(Define.SAVE_FILE));
		Assert.Equal(5, Life.Life);

		// The clock set back an hour after a life was spent.
		Life.SubLife();
		Save.Game.TimeStamp = DateTime.Now.AddHours(1).Ticks;
		Save.Save();
		LifeManager.BootupDate = DateTime.MinValue;
		Player.Start(Path.GetDirectoryName(Define.SAVE_FILE));
		Do("tap", "wait 2");
		// No exception may appear in the log. Engine logs a failing lifecycle call or coroutine
		// and goes on, so a failure would otherwise pass unnoticed.
		Assert.False(Logged("Exception"));
		Assert.Equal("4", TextOf("TextLife"));
		// The stamp an hour ahead adds that hour to the wait, less the few seconds just waited.
		Assert.InRange(Life.LifeRestSec, Define.LIFE_REC_SEC + 3595, Define.LIFE_REC_SEC + 3600);
	}

	[Fact]
	public void Settings_SoundOffMutesBgmAndSe_PushOff_SavedOnClose()
	{
		ToMenu();
		Do("tap Setting", "tap SoundOn", "wait 0.1");
		Assert.Equal(0f, Bgm(SoundManager.Bgm.Menu).volume);
		// Logs are cleared so the check sees only PushOn's effect: with sound off, pressing it
		// plays no sound effect.
		Engine.Logs.Clear();
		Do("tap PushOn");
		Assert.False(Logged("Sound: play"));
		// The push setting changes only when the dialog closes, so IsPush still reports true until
		// SettingClose.
		Assert.True(SaveManager.IsPush());
		Do("tap SettingClose");
		Assert.Null(Find("SettingUI"));
		Assert.False(SaveManager.IsPush());
		Save.Load();
		Assert.False(Save.Config.IsBgm);
	}

	[Fact]
	public void Help_VideoOrTwitterReleasesTheNextFloor_ThenWaitsForTheInterval()
	{
		ToMenu();
		Do("tap Support", "tap SupportVideo", "wait 5");
		Assert.Equal(2, Save.Stage.ReleaseLevel);
		Assert.Equal(1, Menu.SelectedIndex);
		Do("wait 1", "tap Support");
		Assert.False(Find("SupportTwitter").GetComponent<Button>().interactable);
		Assert.False(Find("SupportVideo").GetComponent<Button>().interactable);
		Assert.StartsWith("あと29分", TextOf("SupportTime"));

		// Moving the video stamp back one interval ends the wait without any game time passing.
		Save.Game.TimeStampMovie -= Utility.Sec2Ticks(MenuMovie.Interval);
		Do("wait 0.1", "tap SupportTwitter", "wait 1");
		Assert.True(Logged("putExtra(\"android.intent.extra.TEXT\", \"1階で詰まっています。助けて！\")"));
		Assert.Equal(3, Save.Stage.ReleaseLevel);

		// The clock set back an hour after the video.
		Save.Game.TimeStampMovie = Life.NowTime.AddHours(1).Ticks;
		Do("tap Support");
		Assert.False(Find("SupportVideo").GetComponent<Button>().interactable);
		// The stamp an hour ahead adds 60 minutes to the wait, so 89 minutes show instead of 29.
		Assert.StartsWith("あと89分", TextOf("SupportTime"));
	}

	[Fact]
	public void VideoForLives_RefillsFromMenuAndStage_WithCooldown()
	{
		ToMenu(1, 0);
		Do("tap StartButton", "tap MovieWatch", "wait 5");
		Assert.Equal(5, Life.Life);
		Assert.True(Save.Game.TimeStampMovie > 0);

		Do("tap StartButton", "tap ConfirmYes", "wait 2");
		Life.Life = 0;
		// Retrying with no lives closes the retry panel and offers the video. Its watch button is
		// still disabled by the cooldown from the first video.
		Do("tap RetryButton");
		Assert.Null(Find("RetryHud"));
		Assert.False(Find("MovieWatch").GetComponent<Button>().interactable);
		Do("back");
		Assert.Null(Find("MovieUI"));
	}

	[Fact]
	public void Stage_ShowsLifeAndName_RetriesAndReturnsToMenu()
	{
		ToStage(2);
		Assert.Equal("stage02", Engine.SceneName);
		Assert.Equal("4/5", TextOf("LifeText"));
		Assert.Matches(@"^\(9:5\d\)$", TextOf("LifeTime"));
		Assert.Equal("2階", TextOf("StageName"));
		Assert.False(Singleton<GameManager>.Instance.IsLoading);
		Assert.Null(Find("Loading"));
		Assert.True(Bgm(SoundManager.Bgm.Game).isPlaying);

		Do("back");
		Assert.NotNull(Find("RetryHud"));
		Do("back");
		Assert.Null(Find("RetryHud"));
		// A retry reloads floor 2, spends another life (4 to 3) and counts one retry.
		Do("tap RetryButton", "tap RetryYes", "wait 1");
		Assert.Equal("stage02", Engine.SceneName);
		Assert.Equal(3, Life.Life);
		Assert.Equal(1, GameManager.RetryCount);

		Do("tap ReturnButton", "tap ReturnYes");
		Assert.True(Logged("Nend: interstitial shown"));
		Do("wait 1");
		Assert.Equal("menu", Engine.SceneName);
		Assert.True(Bgm(SoundManager.Bgm.Menu).isPlaying);
	}

	[Fact]
	public void Stage_ClearGoesToNextFloor_OrMenuAfterTheLast()
	{
		ToStage(1);
		Do("tap Next", "wait 1");
		Assert.Equal("stage02", Engine.SceneName);
		Assert.Equal(3, Life.Life);
		Do("wait 1", "tap ClearMenu", "wait 1");
		Assert.Equal("menu", Engine.SceneName);

		// Floor 55 is the last. Once it is released, entered and cleared, Next leads back to the
		// menu.
		Do("tap 55");
		Save.Stage.ReleaseLevel = 55;
		Do("tap StartButton", "tap ConfirmYes", "wait 2", "tap Next", "wait 1");
		Assert.Equal("menu", Engine.SceneName);
	}

	[Fact]
	public void Treasure_LightsOneIconAGet_AndPillarScalesItsParts()
	{
		ToStage(1);
		Image[] icons = Children<Image>("TreasureIcon");
		Assert.Equal(3, icons.Length);
		Assert.All(icons, i => Assert.Equal(0.2f, i.color.a));
		Do("send TreasureIcon GetTreasure");
		Assert.True(Logged("Sound: play Crystal"));
		Do("wait 1");
		Assert.Equal(new[] { 1f, 0.2f, 0.2f }, icons.Select(i => i.color.a));

		Transform pillar = Find("Pillar").transform;
		// Top and bottom are scaled to 1/3, and center to 1 + 4/3 = 7/3, about 2.333.
		Assert.Equal(1f / 3, pillar.FindChild("top").localScale.y, 4);
		Assert.Equal(1f + 4f / 3, pillar.FindChild("center").localScale.y, 4);
		Assert.Equal(1f / 3, pillar.FindChild("bottom").localScale.y, 4);
		Assert.Equal(3f, pillar.FindChild("main").FindChild("mesh").GetComponent<MeshFilter>().mesh.uv[1].y);
		// The center mesh's uv y is 7/3 / 0.5125 * 3, about 13.658, checked to three decimals.
		Assert.Equal(7f / 3 / 0.5125f * 3, pillar.FindChild("center").FindChild("mesh").GetComponent<MeshFilter>().mesh.uv[1].y, 3);
	}

	[Fact]
	public void Review_ShowsTheText_WriteSavesAndOpensTheStore()
	{
		ToMenu();
		// The words after the method name reach OnOpen as its argument and become the shown
		// comment.
		Do("send Menu OnOpen Please write a review");
		Assert.Equal("Please write a review", TextOf("ReviewComment"));
		Do("tap ReviewClose");
		Assert.Null(Find("ReviewUI"));
		Do("send Menu OnOpen again", "tap ReviewWrite");
		Assert.Null(Find("ReviewUI"));
		Assert.True(Logged("showReviewPage(\"" + Define.APP_ID + "\")"));
		Save.Load();
		Assert.True(Save.Config.IsReview);
	}

	[Fact]
	public void Share_TwitterLineAndInstagram()
	{
		ToMenu();
		Do("tap Share");
		Assert.NotNull(Find("ShareMenu"));
		Do("tap ShareTwitter");
		Assert.Null(Find("ShareMenu"));
		Assert.True(Logged("putExtra(\"android.intent.extra.TEXT\", \"1階に挑戦中！ #パズル\")"));
		Do("tap Share", "tap ShareLine");
		Assert.True(Logged("shareLine(\"1階に挑戦中！\", \"\")"));
		string png = Path.Combine(Application.persistentDataPath, "share.png");
		// Before the Instagram share is logged, share.png is written under persistentDataPath
		// within 0.1 s, and its path is handed on. In the stub, persistentDataPath is
		// Engine.SaveFolder.
		Do("tap Share", "tap ShareInstagram", "wait 0.1");
		Assert.True(File.Exists(png));
		Assert.True(Logged("shareInstagram(\"#パズル\", \"" + png + "\")"));
		Assert.Null(Find("ShareMenu"));
	}

	[Fact]
	public void Notifications_ScheduledOnPauseWhenNotFull_PushHandedOnlyWhenOn()
	{
		ToMenu(1, 4);
		Do("pause");
		// Pausing with 4 lives schedules a local notification for the moment lives are full, given
		// in Unix milliseconds.
		long ms = Utility.UnixMilliseconds(Life.GetTimeFullLife());
		Assert.True(Logged(string.Format("sendLocalNotification({0}, {1}, ", ms, Define.LOCAL_NOTIFICATION_NO)));
		Engine.Logs.Clear();
		Do("resume");
		Assert.True(Logged("cancelLocalNotification(1)"));
		Do("push hello");
		Assert.True(Logged("handleParsePushNotificationReceived(com.unity3d.player.UnityPlayer.currentActivity, \"hello\")"));

		// With push off and saved, pausing schedules no notification, and a received push is not
		// handed on at all.
		Save.Config.IsPush = false;
		Save.Save();
		Engine.Logs.Clear();
		Do("pause", "push quiet");
		Assert.False(Logged("sendLocalNotification"));
		Assert.False(Logged("quiet"));
	}
}
