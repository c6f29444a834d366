/*
 * Holds the game's constants: life rules, the base screen size, resource paths, the save file
 * location and format strings for shown and shared text. With LIFE 5 and LIFE_REC_SEC 600,
 * refilling from zero takes 5 × 600 = 3000 seconds, 50 minutes; SAVE_FILE is rebuilt from
 * Application.persistentDataPath on each read.
 */
using UnityEngine;

///<summary>
///定数
///</summary>
public class Define
{
	///<summary>アプリ名</summary>
	public const string APP_NAME = "パズル";
	///<summary>ストアのアプリID(仮)</summary>
	public const string APP_ID = "com.example.puzzle";

	///<summary>ライフの初期値と上限</summary>
	public const int LIFE = 5;
	///<summary>ライフ1回復の秒数</summary>
	public const int LIFE_REC_SEC = 600;

	///<summary>基準の画面サイズ</summary>
	public const int BASE_SCREEN_W = 640;
	/// <summary>
	/// Together with the width, this is a 640 by 1136 portrait layout.
	/// </summary>
	public const int BASE_SCREEN_H = 1136;

	///<summary>セーブファイル(保存フォルダの中)</summary>
	public static string SAVE_FILE { get { return Application.persistentDataPath + "/save.dat"; } }

	///<summary>リソースのパス</summary>
	public const string PATH_SCENE_DATA = "Data/SceneData";
	/// <summary>
	/// Scenes registers a builder under this path, so loading it yields the object built by
	/// BuildFloor.
	/// </summary>
	public const string PATH_MENU_STAGE_FLOOR = "Prefab/Menu/StageFloor";
	public const string PATH_STAGE_SELECT = "Prefab/Menu/StageSelect";
	///<summary>スクリーンショットのパス(撮らないので空)</summary>
	public const string PATH_NAME_SCREENSHOT = "";

	///<summary>BGMフェードの秒数</summary>
	public const float SEC_BGM_FADE = 1.0f;

	///<summary>ローカル通知</summary>
	public const int LOCAL_NOTIFICATION_NO = 1;
	public const string LOCAL_NOTIFICATION_COMMENT = "ライフが全回復しました！";

	///<summary>お宝のタグ</summary>
	public const string TAG_TREASURE = "Treasure";

	///<summary>動画広告(仮のID)</summary>
	public const string ADSTIR_MEDIA_ID = "MEDIA-ID-PLACEHOLDER";
	public const int ADSTIR_SPOT = 1;

	///<summary>表示テキスト</summary>
	public const string SUPPORT_SHARE = "{0}階で詰まっています。助けて！";
	/// <summary>
	/// Minutes, then seconds padded to two digits: 4 and 5 format as 4分05秒.
	/// </summary>
	public const string SUPPORT_TEXT_REST_TIME = "あと{0}分{1:00}秒";
	/// <summary>
	/// {0} takes the floor number, as in the other floor texts.
	/// </summary>
	public const string TEXT_MENU_CONFIRM_FLOOR_SELECT = "{0}階に挑戦しますか？";
	public const string VIEWE_STAGE_NAME = "{0}階";

	///<summary>シェアのテキスト</summary>
	public const string SHARE_CLEAR_COMMENT = "{0}階をクリアしました！";
	public const string SHARE_CHALLENGE_COMMENT = "{0}階に挑戦中！";
	/// <summary>
	/// Wraps another sentence: formatting it with the clear comment's text for floor 3 appends the
	/// hashtag to that sentence.
	/// </summary>
	public const string SHARE_TWITTER_COMMENT = "{0} #パズル";
	public const string SHARE_LINE_COMMENT = "{0}";
	public const string SHARE_INSTAGRAM_COMMENT = "#パズル";

	///<summary>シェア先</summary>
	public enum SHARE_TYPE
	{
		/// <summary>
		/// Declared order gives the three targets the values 0, 1 and 2.
		/// </summary>
		Twitter,
		Line,
		Instagram,
	}
}
