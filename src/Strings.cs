/*
 * Holds shared string constants: server addresses, the version file name, title character keys,
 * scene names, stored-value keys, in-app product ids, share reward amounts and audio clip names.
 * GetVersionDataPath joins the version address with the version file name. sBuilder creates a new
 * StringBuilder on every read.
 */
using System.Text;
using UnityEngine;

public class Strings
{
	public const string SERVER_TIME_URL = "http://coupon.studio.example/coupon/init/getCurrentTime.ctv";

	public const string USER_INFO_PROCESSING_URL = "http://admin.adnetwork.example/provision/provision.php?lang=en";

	/// <summary>
	/// GetVersionDataPath appends VERSION_FILE directly after this value, so the value must keep
	/// its trailing slash.
	/// </summary>
	public const string VERSION_URL = "http://fileserver.studio.example/v1/AUTH_YOUR_ACCOUNT_ID/gamefiles/DuckOfTheDuck/Android/";

	/// <summary>
	/// Ends with a slash, so a name appended directly forms a path under this folder.
	/// </summary>
	public const string BUNDLE_URL = "https://s3-ap-northeast-1.amazonaws.com/bundles.studio.example/DuckOfTheDuck_Global/Android/";

	/// <summary>
	/// GUIDE_URL_EN and GUIDE_URL_TW differ only in the noticeId query value.
	/// </summary>
	public const string GUIDE_URL_EN = "http://news.studio.example/news_v1.0/api/notice/regView.ctv?appPackage=alsavio&noticeId=d1db671cce96f958b24b613b26577451";

	public const string GUIDE_URL_TW = "http://news.studio.example/news_v1.0/api/notice/regView.ctv?appPackage=alsavio&noticeId=b34442304af04631faa2644947a9fd48";

	public const string VERSION_FILE = "VersionData.xml";

	/// <summary>
	/// MainIllustManager picks from these keys. Each one needs a sprite of the same name under
	/// Intro&amp;Title and its own cases in MainIllustManager's position lookups, otherwise it is
	/// drawn at the origin.
	/// </summary>
	public static readonly string[] MAIN_CHARACTER_ARRAY = new string[]
	{
		"b1",
		"b2",
		"b3",
		"b4",
		"b5",
		"n1"
	};

	/// <summary>
	/// These values are the scene names as plain strings; code referring to a scene by name uses
	/// the value, not the constant's name.
	/// </summary>
	public const string BASE_SCENE = "BaseScene";

	public const string PERMISSION_SCENE = "PermissionScene";

	public const string INTRO_SCENE = "IntroScene";

	public const string TITLE_SCENE = "TitleScene";

	public const string BUNDLE_SCENE = "BundleScene";

	public const string PROLOGUE_SCENE = "PrologueScene";

	public const string PANSIGN_SCENE = "PansignScene";

	public const string WAIT_SCENE = "WaitScene";

	public const string COVER_SCENE = "CoverScene";

	public const string EPISODE_SCENE = "EpisodeScene";

	public const string MAN_SELECT_SCENE = "ManSelectScene";

	public const string DATE_ROOM_SCENE = "DateRoomScene";

	public const string PANDORA_SCENE = "PandoraScene";

	public const string MEMORY_SCENE = "MemoryScene";

	public const string ENDING_SELECT_SCENE = "EndingSelectScene";

	/// <summary>
	/// Key strings for stored values. A stored value is found through the string value, so changing
	/// a value means data kept under the old string is no longer found through that constant.
	/// </summary>
	public const string HEROINE_FOLDER_OPEN_KEY = "heroineFolderOpenKey";

	public const string ACRYLIC_PATH = "Acrylic/";

	public const string BUNDLE_VERSION_KEY = "bundleVersionKey";

	public const string LOGIN_FLAG_KEY = "loginFlagKey";

	public const string EQUIP_INFO_KEY = "equipInfoKey";

	public const string EQUIP_PACKAGE = "equipPackage";

	public const string COUPLE_LOOK = "coupleLook";

	public const string INVENTORY_KEY = "inventoryKey";

	public const string USER_FIRST_NAME_KEY = "userFirstNameKey";

	public const string USER_LAST_NAME_KEY = "userLasNameKey";

	public const string USER_BIRTHDAY_KEY = "userBirthdayKey";

	public const string USER_STAR_KEY = "userStarKey";

	public const string USER_BGM_VOLUME = "userBgmVolume";

	public const string USER_SFX_VOLUME = "userSfxVolume";

	public const string PROLOGUE_KEY = "prologueKey";

	public const string ATTRACTIVE_POINT_KEY = "attractivePointKey";

	public const string FAVORITE_POINT_KEY = "favoritePointKey";

	public const string STORY_DAY_KEY = "storyDayKey";

	public const string ATTACK_MAN_KEY = "attackManKey";

	public const string STORY_MAN_KEY = "storyManKey";

	public const string ENDING_VIEW = "endingView";

	public const string HAPPY_ENDING_VIEW = "happyEndingView";

	public const string FRIEND_ENDING_VIEW = "friendEndingView";

	public const string WATCHING_ENDING = "watchingEnding";

	public const string ILLUST_CUT_KEY = "illustCutKey";

	public const string MISSION_KEY = "missionKey";

	public const string MISSION_TIME_KEY = "missionTimeKey";

	public const string ATTEND_TIME_KEY = "attendTimeKey";

	public const string ATTEND_COUNT_KEY = "attendCountKey";

	public const string DAY_VIDEO_KEY = "dayVideoKey";

	public const string SELECT_KEY = "selectKey";

	public const string SELECT_POINT_KEY = "selectPointKey";

	public const string HINT_KEY = "hintKey";

	public const string EVENT_CHECK_STORY_KEY = "eventCheckStoryKey";

	public const string VIDEO_HINT_KEY = "videoHintKey";

	public const string DRAWING_KEY = "drawingKey";

	public const string FAVORITE_OPEN_KEY = "favoriteOpenKey";

	public const string TWITTER_SHARE_KEY = "twitterShareKey";

	public const string ADD_YELLOW_FRIEND_KEY = "addYellowFriendKey";

	public const string FACEBOOK_LIKE_KEY = "facebookLikeKey";

	public const string TWITTER_FOLLOW_KEY = "twitterFollowKey";

	public const string TUMBLR_FOLLOW_KEY = "tumblrFollowKey";

	public const string YOUTUBE_KEY = "YoutubeKey";

	public const string INSTAGRAM_KEY = "InstagramKey";

	public const string SNS_DATA_LIST_KEY = "SNSDataListKey";

	public const string FIRST_PROLOGUE_KEY = "firstPrologueKey";

	public const string VIEW_ALL_ENDING_KEY = "viewAllEndingKey";

	public const string MAID_PACKAGE_KEY = "maidPackageKey";

	public const string AD_DELETE = "adDeleteKey";

	public const string RESTORE = "Restore";

	public const string STAR_PACKAGE_KEY = "starPacakageKey";

	public const string INAPP_HINT_KEY = "inappHintKey";

	public const string MID_AD_KEY = "midAdKey";

	public const string BIRTHDAY_MONTH_KEY = "birthdayMonthKey";

	public const string BIRTHDAY_DAY_KEY = "birthdayDayKey";

	public const string PELRARA_FREE_KEY = "PelraRaFreeKey";

	public const string MISSION_COMPLETE_KEY = "missionCompleteKey";

	public const string TEASER_ALBUM_KEY = "teaserAlbumKey";

	public const string TEASER_ALBUM_ALARM_KEY = "teaserAlrarmKey";

	public const string FULL_ALBUM_ALARM_KEY = "fullAlrarmKey";

	public const string USER_ID_KEY = "userIdKey";

	public const string ILLUST_SHARE_KEY = "illustShareKey";

	public const string PACKAGE_POPUP_KEY = "packagePopupKey";

	public const string REVIEW_KEY = "reviewKey";

	public const string SAW_REVIEW_KEY = "sawReviewKey";

	public const string ENDING_ACHIEVE_KEY = "endingAchieveKey";

	public const string SPIN_OFF_CHECK_KEY = "spinOffCheckKey";

	public const string SPIN_OFF_CHARACTER_KEY = "spinOffCharacterKey";

	/// <summary>
	/// Each product id value contains a "glo_" segment that the constant's name leaves out.
	/// </summary>
	public const string gs_star_3300 = "gs_glo_star_3300";

	public const string gs_star_5500 = "gs_glo_star_5500";

	public const string gs_star_11000 = "gs_glo_star_11000";

	public const string gs_star_16500 = "gs_glo_star_16500";

	public const string gs_package_13000 = "gs_glo_package_13000";

	public const string gs_package_5500 = "gs_glo_package_5500";

	public const string gs_package_3300 = "gs_glo_package_3300";

	/// <summary>
	/// The reward amounts are strings, not numbers, so a caller needing arithmetic must parse them
	/// first.
	/// </summary>
	public const string ILLUST_SHARE_REWARD = "40";

	public const string CLOSET_SHARE_REWARD = "60";

	public const string SET_SHARE_REWARD = "300";

	/// <summary>
	/// Unlike the single-track names below, the main music is a two-entry array.
	/// </summary>
	public static readonly string[] MAIN_BGM_LIST = new string[]
	{
		"bgm_main",
		"bgm_leo"
	};

	/// <summary>
	/// Audio clip names for the different scenes and screens.
	/// </summary>
	public const string WAIT_BGM = "bgm_room";

	public const string POSTER_BGM = "bgm_poster";

	public const string STORY_BGM = "bgm_story";

	public const string DATE_BGM = "bgm_date";

	public const string SELECT_BGM = "bgm_ch";

	public const string GACHA_BGM = "bgm_gacha";

	public const string PANDORA_BGM = "bgm_box";

	public const string MEMORY_BGM = "bgm_usb";

	public const string MOBILE_BGM = "bgm_mobile";

	/// <summary>
	/// Sound effect names, kept apart from the music names above.
	/// </summary>
	public const string BUTTON_SOUND = "button";

	public const string POPUP_SOUND = "popup";

	public const string ALERT_SOUND = "alert";

	public const string STAR_SOUND = "star";

	public const string CHANGE_SOUND = "change";

	public const string COVER_SOUND = "cover";

	public const string LOVEUP_SOUND = "loveup";

	public const string OPEN_SOUND = "open";

	public const string DRAW_RESULT_SOUND = "drawResult";

	public const string TRUCK_SOUND = "truck";

	/// <summary>
	/// A complete link used as it is, with nothing appended.
	/// </summary>
	public const string APP_LINK = "https://play.google.com/store/apps/details?id=com.welnebex.girlssecretglobal";

	/// <summary>
	/// Every read returns a fresh, empty builder. Two reads of Strings.sBuilder give two separate
	/// objects, so text appended through one read is not seen by the next. A chain of calls must
	/// stay on the instance it started with, as GetVersionDataPath does.
	/// </summary>
	public static StringBuilder sBuilder
	{
		get
		{
			return new StringBuilder();
		}
	}

	/// <summary>
	/// The format puts no separator between the two parts, so the result is VERSION_URL followed
	/// directly by "VersionData.xml". It relies on VERSION_URL's trailing slash.
	/// </summary>
	public static string GetVersionDataPath()
	{
		return Strings.sBuilder.AppendFormat("{0}{1}", Strings.VERSION_URL, Strings.VERSION_FILE).ToString();
	}
}
