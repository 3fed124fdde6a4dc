/*
 * On Start, shows an NPC sprite. The character number is turned into a sprite name such as
 * "npc_3", loaded from an asset bundle through AssetBundleManager, and sized pixel-perfect on the
 * UI sprite.
 */
using UnityEngine;

/// <summary>
/// 캐릭터의 스프라이트 출력을 위한 처리를 관리.
/// </summary>
public class NpcCharacter : MonoBehaviour
{
	public int characterNum;
	public UI2DSprite npcImg;

	private void Start()
	{
		npcImg.sprite2D = SpriteLoad();
		npcImg.MakePixelPerfect();
	}

	/// <summary>
	/// Sprite를 AssetBundle로부터 가져오기
	/// </summary>
	/// <returns>The load.</returns>
	private Sprite SpriteLoad ()
	{
		string assetBundlePath = "https://cdn.example/DuckOfTheDuck_Global/Android/npcs.assetBundle";
		return Singleton<AssetBundleManager>.Instance.getAssetBundle (assetBundlePath).LoadAsset<Sprite> (GetNpcImgName ());
	}

	private string GetNpcImgName()
	{
		string returnValue = string.Empty;
		// Numbers outside NPC_1 to NPC_14 give an empty name, which is still passed to LoadAsset.
		switch((CHARACTERS)characterNum) {
		case CHARACTERS.NPC_1:		returnValue = "npc_1" ;  break;
		case CHARACTERS.NPC_2:		returnValue = "npc_2" ;  break;
		case CHARACTERS.NPC_3:		returnValue = "npc_3" ;  break;
		case CHARACTERS.NPC_4:		returnValue = "npc_4" ;  break;
		case CHARACTERS.NPC_5:		returnValue = "npc_5" ;  break;
		case CHARACTERS.NPC_6:		returnValue = "npc_6" ;  break;
		case CHARACTERS.NPC_7:		returnValue = "npc_7" ;  break;
		case CHARACTERS.NPC_8:		returnValue = "npc_8" ;  break;
		case CHARACTERS.NPC_9:		returnValue = "npc_9" ;  break;
		case CHARACTERS.NPC_10:		returnValue = "npc_10" ; break;
		case CHARACTERS.NPC_11:		returnValue = "npc_11" ; break;
		case CHARACTERS.NPC_12:		returnValue = "npc_12" ; break;
		case CHARACTERS.NPC_13:		returnValue = "npc_13" ; break;
		case CHARACTERS.NPC_14:		returnValue = "npc_14" ; break;

		default:																			break;
		}

		return returnValue;
	}

}
