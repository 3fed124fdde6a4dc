/// <summary>
/// One step of the story flow, naming day, part and script file. STORY_TYPE groups its codes by
/// range: 0 normal, 11–13 dates, 21–23 special events, 101 spin-off, 201–202 endings.
/// </summary>
public class StoryFlowData
{
	public string day;
	public string part;
	public int storyType;
	public string fileName;

	public enum STORY_TYPE
	{
		/** normal */
		NORMAL							= 0,

		/** gaisa */
		NORMAL_DATE_1				= 11,
		NORMAL_DATE_2				= 12,
		SPECIAL_DATE				= 13,

		/** special */
		SIGNING_EVENT				= 21,
		BIRTHDAY_PARTY				= 22,
		CONCERT						= 23,

		/** spinOff */
		SPIN_OFF					= 101,
		
		/** ending */
		FRIEND_ENDING				= 201,
		HAPPY_ENDING				= 202,
	}
}
