/// <summary>
/// Key names for saved data. Those used in the shown code go to Prefs.Save and Prefs.Load; for
/// example, EQUIP_INFO_KEY holds the comma-joined equipped ids and EQUIP_PACKAGE the per-character
/// package flags. The string value, not the constant name, is what identifies saved data. Changing
/// a value leaves data saved under the old one unreachable, and two constants with the same value
/// would read and overwrite the same entry.
/// </summary>
public class SaveKeyStrings
{
	public const string EQUIP_INFO_KEY				= "equipInfoKey";
	public const string EQUIP_PACKAGE				= "equipPackage";
	public const string COUPLE_LOOK					= "coupleLook";
	public const string INVENTORY_KEY				= "inventoryKey";
	public const string USER_FIRST_NAME_KEY			= "userFirstNameKey";
	public const string USER_LAST_NAME_KEY			= "userLasNameKey";
	public const string USER_BIRTHDAY_KEY			= "userBirthdayKey";
	public const string USER_STAR_KEY				= "userStarKey";
	public const string PROLOGUE_KEY				= "prologueKey";
	public const string ATTRACTIVE_POINT_KEY		= "attractivePointKey";
	public const string FAVORITE_POINT_KEY			= "favoritePointKey";
	public const string STORY_DAY_KEY				= "storyDayKey";
	public const string ATTACK_MAN_KEY				= "attackManKey";
	public const string STORY_MAN_KEY				= "storyManKey";
	public const string ENDING_VIEW					= "endingView";
	public const string HAPPY_ENDING_VIEW			= "happyEndingView";
	public const string FRIEND_ENDING_VIEW			= "friendEndingView";
	public const string WATCHING_ENDING				= "watchingEnding";
	public const string ILLUST_CUT_KEY				= "illustCutKey";
	public const string MISSION_KEY					= "missionKey";
	public const string MISSION_TIME_KEY			= "missionTimeKey";
	public const string ATTEND_TIME_KEY				= "attendTimeKey";
	public const string ATTEND_COUNT_KEY			= "attendCountKey";
	public const string DAY_VIDEO_KEY				= "dayVideoKey";
	public const string SELECT_KEY					= "selectKey";
	public const string SELECT_POINT_KEY			= "selectPointKey";
	public const string HINT_KEY					= "hintKey";
	public const string EVENT_CHECK_STORY_KEY		= "eventCheckStoryKey";
	public const string VIDEO_HINT_KEY				= "videoHintKey";
	public const string DRAWING_KEY					= "drawingKey";
	public const string FAVORITE_OPEN_KEY			= "favoriteOpenKey";
	public const string TWITTER_SHARE_KEY			= "twitterShareKey";
	public const string ADD_YELLOW_FRIEND_KEY		= "addYellowFriendKey";
	public const string FACEBOOK_LIKE_KEY			= "facebookLikeKey";
	public const string TWITTER_FOLLOW_KEY			= "twitterFollowKey";
	public const string TUMBLR_FOLLOW_KEY			= "tumblrFollowKey";
	public const string SNS_DATA_LIST_KEY			= "SNSDataListKey";
	public const string FIRST_PROLOGUE_KEY			= "firstPrologueKey";
	public const string VIEW_ALL_ENDING_KEY			= "viewAllEndingKey";
	public const string MAID_PACKAGE_KEY			= "maidPackageKey";
	public const string AD_DELETE					= "adDeleteKey";
	public const string RESTORE						= "Restore";
	public const string STAR_PACKAGE_KEY			= "starPacakageKey";
	public const string INAPP_HINT_KEY				= "inappHintKey";
	public const string MID_AD_KEY					= "midAdKey";
	public const string BIRTHDAY_MONTH_KEY			= "birthdayMonthKey";
	public const string BIRTHDAY_DAY_KEY			= "birthdayDayKey";
	public const string BECOMEAD_FREE_KEY			= "BecomeAdFreeKey";
	public const string MISSION_COMPLETE_KEY		= "missionCompleteKey";
	public const string TEASER_ALBUM_KEY			= "teaserAlbumKey";
	public const string TEASER_ALBUM_ALARM_KEY		= "teaserAlrarmKey";
	public const string FULL_ALBUM_ALARM_KEY		= "fullAlrarmKey";
	public const string USER_ID_KEY					= "userIdKey";
	public const string ILLUST_SHARE_KEY			= "illustShareKey";
	public const string YOUTUBE_KEY					= "YoutubeKey";
	public const string INSTAGRAM_KEY				= "InstagramKey";
	public const string CouponUserIDKey				= "CouponUserIDKey";

}
