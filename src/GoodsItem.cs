/// <summary>
/// Non-clothing item given by a character.
/// </summary>
public class GoodsItem : Item
{
	/** 굿즈 타입
	 * 1. 메신저
	 * 2. 스티커
	 * 3. ers갤러리
	 * 4. 배경
	 */
	public int goodsType;
	public int giveMan;
	public string manMent;
	public string storyFileName;
}
