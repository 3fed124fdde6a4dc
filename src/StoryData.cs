/// <summary>
/// One story line: staging and effect codes, background and audio, speaker, three positions with
/// faces, and the line with its reward.
/// </summary>
public class StoryData
{
	/** 연출의 종류 */
	public int directType;
	public string directDetail;
	/** 효과음, 효과 이미지의 종류 */
	public int fxType;
	public string fxDetail;

	public string backGround;
	public string bgm;
	public string sfx;

	public string name;
	public string pos_1;
	public string pos_2;
	public string pos_3;

	public int face_1;
	public int face_2;
	public int face_3;

	public string ment;
	public string mentReward;
}
