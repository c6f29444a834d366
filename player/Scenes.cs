// The game's scenes and prefabs, built in code: Unity would load them from scene files, which
// this part of the program does not have. Buttons are wired to the scripts' handlers.
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// Each builder creates a scene's objects from nothing when Engine loads that scene name; the
/// helpers at the bottom make named objects, attach components and wire buttons.
/// </summary>
public static class Scenes
{
	/// <summary>Registers the scenes in build order (top, menu, one per stage) and the prefabs.</summary>
	public static void Register()
	{
		// Player.Start loads "top" right after Register, so this builder runs first.
		Engine.AddScene("top", BuildTop);
		Engine.AddScene("menu", BuildMenu);
		// Every SceneData entry becomes a stage scene under its Name, and all of them share
		// BuildStage, so their object trees are identical.
		foreach (SceneData.Data data in Resources.Load<SceneData>(Define.PATH_SCENE_DATA).List)
		{
			Engine.AddScene(data.Name, BuildStage);
		}
		// Prefabs are keyed by resource path; the treasure icon is a lone object with an Image.
		Engine.AddPrefab(Define.PATH_MENU_STAGE_FLOOR, BuildFloor);
		Engine.AddPrefab("Prefab/UI/treasure_icon", () => Add<Image>(Obj("TreasureIconImage")).gameObject);
	}

	/// <summary>The managers that every scene holds; the kept ones destroy their later copies.</summary>
	private static void BuildManagers()
	{
		Add<SaveManager>(Obj("SaveManager"));
		Add<LifeManager>(Obj("LifeManager"));
		GameObject sound = Obj("SoundManager");
		// Sources are added in the value order of the enum's names, with one-second clips named
		// after them; Player.Show prints a source's clip name while it plays.
		AddSources(Obj("bgm", sound), typeof(SoundManager.Bgm), true);
		AddSources(Obj("se", sound), typeof(SoundManager.Se), false);
		// The curve rises from 0 at time 0 to 1 at time 1.
		Add<SoundManager>(sound).BgmCurve = new AnimationCurve(new Keyframe(0, 0), new Keyframe(1, 1));
		GameObject fade = Obj("FadeManager");
		// The Image comes before FadeManager because Unity runs Awake as a component is added, and
		// FadeManager's Awake fetches this Image and sets its alpha.
		Add<Image>(fade).color = Color.black;
		Add<FadeManager>(fade);
		Add<Analytics>(Obj("Analytics"));
		Add<VideoManager>(Obj("VideoManager"));
		Add<LocalNotificationController>(Obj("LocalNotificationController"));
	}

	/// <summary>One source a sound, in the enum's order; music loops, an effect lasts a second.</summary>
	private static void AddSources(GameObject o, Type names, bool loop)
	{
		foreach (string name in Enum.GetNames(names))
		{
			AudioSource source = Add<AudioSource>(o);
			source.clip = new AudioClip(name, 1f);
			source.loop = loop;
		}
	}

	private static void BuildTop()
	{
		BuildManagers();
		Add<Main>(Obj("Main"));
		Add<ParsePushReceiver>(Obj("ParsePushReceiver"));
		Top top = Add<Top>(Obj("Top"));
		// A null parent makes the dialog a hidden root object.
		top.ExitMenu = Panel("ExitMenu", null, "ゲームを終了しますか？");
		Btn("ExitYes", top.ExitMenu, top.OnDecideExit);
		Btn("ExitNo", top.ExitMenu, top.OnCancelExit);
	}

	private static void BuildMenu()
	{
		BuildManagers();
		GameObject o = Obj("Menu");
		SceneMenu menu = Add<SceneMenu>(o);
		MenuMovie movie = Add<MenuMovie>(o);
		MenuSupport support = Add<MenuSupport>(o);
		Share share = Add<Share>(o);
		Setting setting = Add<Setting>(o);
		Review review = Add<Review>(o);

		GameObject canvas = Obj("Canvas");
		((RectTransform)canvas.transform).sizeDelta = new Vector2(Screen.width, Screen.height);
		MenuShop shop = Add<MenuShop>(canvas);
		shop.UI = Panel("ShopUI", canvas);

		// FloorList carries the scroll, and Floors, its child, is the content, so a script on
		// Floors finds the scroll on its direct parent; CustomScrollRect clamps this content while
		// dragging.
		GameObject scroll = Obj("FloorList", canvas);
		CustomScrollRect rect = Add<CustomScrollRect>(scroll);
		GameObject floors = Obj("Floors", scroll);
		rect.content = (RectTransform)floors.transform;
		MenuStageSelect select = Add<MenuStageSelect>(floors);
		select.Menu = menu;
		// The canvas was sized to the screen in pixels just above.
		select.CanvasRect = (RectTransform)canvas.transform;

		menu.TextLife = Txt("TextLife", canvas);
		menu.TextLifeTime = Txt("TextLifeTime", canvas);
		menu.StartButton = Btn("StartButton", canvas, menu.OnTouchStart, "スタート");
		Add<Animator>(menu.StartButton.gameObject);
		menu.ConfirmUI = Panel("ConfirmUI", canvas);
		menu.ConfirmUIText = Txt("ConfirmUIText", menu.ConfirmUI);
		Btn("ConfirmYes", menu.ConfirmUI, menu.OnDecideConfirm);
		Btn("ConfirmNo", menu.ConfirmUI, menu.OnCancelConfirm);
		menu.ExitMenu = Panel("ExitMenu", canvas, "ゲームを終了しますか？");
		Btn("ExitYes", menu.ExitMenu, menu.OnDecideExitMenu);
		Btn("ExitNo", menu.ExitMenu, menu.OnCloseExitMenu);
		// Ad slots are hidden panels that AdBanner.Show turns on.
		menu.Banner = Add<AdBanner>(Panel("Banner", canvas));
		menu.AdSelect = Add<AdRectangle>(Panel("AdSelect", canvas));
		// While the menu is loaded, this half banner is what the static AdHalfBannerMenu.Show and
		// Hide act on.
		Add<AdHalfBannerMenu>(Obj("HalfBannerMenu", canvas)).Banner = Add<AdBanner>(Panel("HalfBanner", canvas));

		Btn("Support", canvas, support.OnOpen, "おてつだい");
		support.UI = Panel("SupportUI", canvas);
		support.ButtonLeft = Btn("SupportTwitter", support.UI, support.OnDecideTwitter);
		support.ButtonRight = Btn("SupportVideo", support.UI, support.OnDecideVideo);
		Btn("SupportCancel", support.UI, support.OnCancel);
		support.TextTime = Txt("SupportTime", support.UI);
		support.Ad = Add<AdRectangle>(Panel("SupportAd", support.UI));

		Btn("Setting", canvas, setting.OnOpenSetting, "設定");
		setting.SettingUI = Panel("SettingUI", canvas);
		// Each on/off pair shares one handler; only the buttons' objects are stored.
		setting.SoundOn = Btn("SoundOn", setting.SettingUI, setting.OnTouchSound).gameObject;
		setting.SoundOff = Btn("SoundOff", setting.SettingUI, setting.OnTouchSound).gameObject;
		setting.PushOn = Btn("PushOn", setting.SettingUI, setting.OnTouchPush).gameObject;
		setting.PushOff = Btn("PushOff", setting.SettingUI, setting.OnTouchPush).gameObject;
		Btn("SettingClose", setting.SettingUI, setting.OnCloseSetting);

		review.UI = Panel("ReviewUI", canvas);
		review.Comment = Txt("ReviewComment", review.UI);
		Btn("ReviewWrite", review.UI, review.OnOpenReview);
		Btn("ReviewClose", review.UI, review.OnClose);

		// The same dialog builder serves the menu here and the retry in BuildStage.
		BuildMovie(movie, canvas);

		Btn("Share", canvas, share.OpenMenu, "シェア");
		share.Menu = Panel("ShareMenu", canvas);
		Btn("ShareTwitter", share.Menu, () => share.Twitter());
		Btn("ShareLine", share.Menu, share.Line);
		Btn("ShareInstagram", share.Menu, share.Instagram);
	}

	/// <summary>The "watch a video to refill your lives" dialog.</summary>
	private static void BuildMovie(MenuMovie movie, GameObject canvas)
	{
		movie.UI = Panel("MovieUI", canvas, "動画を見てライフを回復しますか？");
		movie.ButtonWatch = Btn("MovieWatch", movie.UI, movie.OnWatch);
		Btn("MovieCancel", movie.UI, movie.OnCancel);
	}

	private static void BuildStage()
	{
		BuildManagers();
		GameObject canvas = Obj("Canvas");
		GameManager manager = Add<GameManager>(Obj("GameManager"));
		manager.Banner = Add<AdBanner>(Obj("Banner", canvas));
		manager.HalfBanner = Add<AdBanner>(Obj("HalfBanner", canvas));
		// AdGame inherits AdHalfBannerMenu, so in a stage scene it becomes the banner that those
		// static calls reach.
		Add<AdGame>(Obj("AdGame", canvas)).Banner = Add<AdBanner>(Obj("AdGameBanner", canvas));

		StageInit init = Add<StageInit>(Obj("StageInit"));
		// StageInit shows this text only while StageInit.ShowLoad is set.
		init.Loading = Txt("Loading", canvas, "Loading...").gameObject;

		ShowLife life = Add<ShowLife>(Obj("ShowLife", canvas));
		life.TextLife = Txt("LifeText", canvas);
		life.TextLifeTime = Txt("LifeTime", canvas);
		Txt("StageName", canvas).gameObject.AddComponent<StageName>();

		Add<TreasureIcon>(Obj("TreasureIcon", canvas));
		// Three tagged root objects with no components.
		for (int i = 1; i <= 3; i++) { Obj("Treasure" + i).tag = Define.TAG_TREASURE; }

		GameObject pillar = Obj("Pillar");
		pillar.transform.localScale = new Vector3(1, 3, 1);
		// Each of the four parts holds a child named mesh with a MeshFilter, and all of them exist
		// before Pillar is added.
		foreach (string part in new[] { "top", "center", "bottom", "main" }) { Add<MeshFilter>(Obj("mesh", Obj(part, pillar))); }
		Add<Pillar>(pillar);
		Add<Water>(Obj("Water"));

		GameObject retryObj = Obj("Retry", canvas);
		Retry retry = Add<Retry>(retryObj);
		// A second MenuMovie lives on the Retry object, with its dialog under the canvas.
		BuildMovie(Add<MenuMovie>(retryObj), canvas);
		Btn("RetryButton", canvas, retry.OnTouchButton, "リトライ");
		retry.Hud = Panel("RetryHud", canvas, "リトライしますか？");
		Btn("RetryYes", retry.Hud, retry.OnDecide);
		Btn("RetryNo", retry.Hud, retry.OnCancel);
		retry.AdRetry = Add<AdRectangle>(Panel("AdRetry", retry.Hud));

		ReturnTop back = Add<ReturnTop>(Obj("ReturnTop", canvas));
		Btn("ReturnButton", canvas, back.OnTouchOpen, "もどる");
		back.Hud = Panel("ReturnHud", canvas, "メニューに戻りますか？");
		Btn("ReturnYes", back.Hud, back.OnTouch);
		Btn("ReturnNo", back.Hud, back.OnTouchClose);
		back.Ad = Add<AdRectangle>(Panel("ReturnAd", back.Hud));

		GameObject clear = Obj("ClearPanel", canvas);
		manager.AdClear = Add<AdRectangle>(Obj("AdClear", clear));
		Btn("Next", clear, Add<Next>(clear).OnTouch, "次へ");
		// Leaving from the clear panel uses ReturnTop's clear-specific handler.
		Btn("ClearMenu", clear, back.OnTouchWithClear, "メニューへ");
	}

	/// <summary>A floor of the menu's list: its button with the text, the lock mark and the picture.</summary>
	private static GameObject BuildFloor()
	{
		GameObject o = Obj("Floor");
		MenuStageFloor floor = Add<MenuStageFloor>(o);
		floor.Thumbnail = Add<Image>(Obj("Thumbnail", o));
		floor.Button = Add<Button>(Obj("FloorButton", o));
		// The label is a child of the button, so Player.Show prints it on the button's line.
		floor.Text = Txt("Text", floor.Button.gameObject);
		floor.Lock = Add<Image>(Obj("Lock", o)).gameObject;
		return o;
	}

	private static GameObject Obj(string name, GameObject parent = null)
	{
		GameObject o = new GameObject(name);
		// worldPositionStays false keeps local values, and a null parent leaves a root object.
		o.transform.SetParent(parent?.transform, false);
		return o;
	}

	private static T Add<T>(GameObject o) where T : Component, new()
	{
		return o.AddComponent<T>();
	}

	/// <summary>A hidden dialog or view, with an optional message.</summary>
	private static GameObject Panel(string name, GameObject parent, string message = null)
	{
		GameObject o = Obj(name, parent);
		// Deactivated at creation, so Player.Show skips the panel and its children until a script
		// activates it.
		o.SetActive(false);
		if (message != null) { Txt(name + "Text", o, message); }
		return o;
	}

	private static Text Txt(string name, GameObject parent, string text = "")
	{
		Text t = Add<Text>(Obj(name, parent));
		t.text = text;
		return t;
	}

	private static Button Btn(string name, GameObject parent, UnityAction onClick, string label = null)
	{
		Button b = Add<Button>(Obj(name, parent));
		// AddListener appends; each button made here gets exactly one listener.
		b.onClick.AddListener(onClick);
		// The label child has only a Transform and a Text, which is what Player.Show treats as a
		// label.
		if (label != null) { Txt(name + "Text", b.gameObject, label); }
		return b;
	}
}
