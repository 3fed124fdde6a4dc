/*
 * Runs a debug panel of cheat buttons that change save data and then persist it through
 * CloudManager. The buttons set the star count, set a character's episode progress, record an
 * ending, add affection points and wipe all saved keys. Another button scans the story XML of the
 * chosen episode for face and character errors in each line. The character and episode come from
 * label text, which GetChrEnum and the GetDayPart helpers map to enum values and day#part strings.
 * Start hides the whole object unless mIsDevelop is true.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Reflection;
using System.Text;

public class TestCheat : MonoBehaviour 
{
    public Animation btnsAnim;

	public UILabel chrLabel;
	public UILabel episodeLabel;
	public GameObject episodeLayer;

	public GameObject pointLayer;

	public GameObject debugLayer;
	public UILabel pointChrLabel;
	public UILabel pointLabel;
	public UILabel debugLabel;
	public UIScrollView debugScroll;

	/// <summary>
	/// Start sets the object's active state from this, so the panel stays hidden while it is false.
	/// </summary>
	bool mIsDevelop = false;
	bool mIsOpen = false;

	void Start()
	{
		this.gameObject.SetActive(mIsDevelop);
	}
	
	public void OnOpenClose()
	{
		if(mIsOpen)
		{
			// When reversing, a time at or below zero is moved to the clip end so the backward
			// playback has a span to run through.
			if(btnsAnim["Cheat_Btn"].time <= 0)
			{ 
				btnsAnim["Cheat_Btn"].time = btnsAnim["Cheat_Btn"].length;
			}
			btnsAnim["Cheat_Btn"].speed = -1;
			btnsAnim.Play("Cheat_Btn");
            mIsOpen = false;
        } 
		else
		{
			btnsAnim["Cheat_Btn"].speed = 1;
            btnsAnim.Play("Cheat_Btn");
            mIsOpen = true;
		}
	}

    /// <summary>
    /// Loads a Sprite from the character's bundle; that bundle must already be in the
    /// AssetBundleManager pool under this exact URL.
    /// </summary>
    private Sprite SpriteLoad(string _imgName, CHARACTERS _chr)
    {
        string bundlePath = GetBundlePath(_chr);

        return Singleton<AssetBundleManager>.Instance.getAssetBundle(bundlePath).LoadAsset<Sprite>(_imgName);
    }

	/// <summary>
	/// Maps each listed character to a bundle file name and builds the full bundle URL; a value not
	/// listed leaves the name empty.
	/// </summary>
	string GetBundlePath(CHARACTERS _chr)
	{
		string bundleName = string.Empty;

		switch(_chr)
		{
			case CHARACTERS.HEROINE :	bundleName = "g1"; break;
			case CHARACTERS.WOOBIN :	bundleName = "b1"; break;
			case CHARACTERS.HAEJIN :	bundleName = "b2"; break;
			case CHARACTERS.DOWON :		bundleName = "b3"; break;
			case CHARACTERS.TAEHEE :	bundleName = "b4"; break;
			case CHARACTERS.PARANG :	bundleName = "b5"; break;
			case CHARACTERS.HAYAN :		bundleName = "n1"; break;
			case CHARACTERS.MOM :		bundleName = "n2"; break;
			case CHARACTERS.FRIEND :	bundleName = "n3"; break;
		}

		return "https://cdn.example/DuckOfTheDuck_Global/Android/" + bundleName + ".assetBundle";
	}

    public void OnMoney()
	{
		// Sets the star count to a fixed value rather than adding to it, then saves.
		Singleton<UserInfoManager>.Instance.userStar = 10000;
		Singleton<CloudManager>.Instance.DataSave();
	}

	public void OnEpisodeOpen()
	{
		episodeLayer.SetActive(true);
	}

	public void OnEpisodeClose()
	{
		episodeLayer.SetActive(false);
	}

    public void OnEpisodeSet()
    {
        CHARACTERS chr = GetChrEnum(chrLabel.text);
		// The day#part#x string is split into three fields for SetDayPartLine; for example,
		// "Date.1" gives 3, 1 and 0.
		string[] episode = GetDayPartLine(episodeLabel.text).Split('#');
		Singleton<UserInfoManager>.Instance.SetDayPartLine(chr, episode[0], episode[1], episode[2]);
		OnEpisodeClose();
		Singleton<CloudManager>.Instance.DataSave();
    }

    public void OnEnding()
	{
		CHARACTERS chr = GetChrEnum(chrLabel.text);
		// The ending is recorded under the character enum's integer value as a string, and that
		// character's goods item is granted.
		Singleton<UserInfoManager>.Instance.ViewEnding(((int)chr).ToString());
		Singleton<UserInfoManager>.Instance.PossessItem(Singleton<ItemManager>.Instance.GetGoodsItemNum(chr));
		OnEpisodeClose();
		Singleton<CloudManager>.Instance.DataSave();
	}

	public void OnFaceErrorSearch()
	{
		// Scrolls the debug view back to the top before the report is rebuilt.
		debugScroll.SetDragAmount(0, 0, false);
		StringBuilder sb = new StringBuilder();

		CHARACTERS chr = GetChrEnum(chrLabel.text);
		// Gives one day#part#x entry for each part of the episode; for example, "Date.1" yields
		// three entries.
		string[] episode = GetDayPartLines(episodeLabel.text);

		for(int k = 0; k < episode.Length; k++)
        {
			if (!k.Equals(0))
			{ 
				sb.Append("\n");
			}

			sb.Append(string.Format("파트 {0}\n\n", (k + 1)));

			string[] arr = episode[k].Split('#');

			// Only the day and part fields pick the story file; the third field is not read here.
			string storyFile = GetStoryFileName(arr[0], arr[1]);

			List<StoryData> storyFlows = XmlParser.Read<StoryData>(GetStoryPath(chr) + storyFile);

			for (int j = 0; j < storyFlows.Count; j++)
			{
				// A slot is checked when it names a character or has a face value above zero.
				if(!string.IsNullOrEmpty(storyFlows[j].pos_1) || storyFlows[j].face_1 > 0)
				{ 
					string[] chrData = null;

					if (!string.IsNullOrEmpty(storyFlows[j].pos_1))
					{
						// The character number is the text before the first underscore, so a pos_1
						// of "3_x" gives 3.
						chrData = storyFlows[j].pos_1.Split('_');
					}

					int chrNumber = 0;

					bool IsChrNumber = false;

					if (!ReferenceEquals(chrData, null) &&
						 chrData.Length >= 0)
					 {
						 IsChrNumber = int.TryParse(chrData[0], out chrNumber);
					 }

					EquipItem faceItem = null;

					string faceImgName = string.Empty;

					if (IsChrNumber)
					{
						faceItem = Singleton<LookManager>.Instance.GetEquipPartsItem(chrNumber, EQUIP_TYPE.face.ToString());
	
						// The sprite name is the equipped face item's image name followed by the
						// face number; image name "A" with face_1 = 2 gives "A2".
						faceImgName = faceItem.img + storyFlows[j].face_1.ToString();
					}

					if (string.IsNullOrEmpty(storyFlows[j].pos_1))
					{
						sb.Append(string.Format("{0} 번째 줄 (pos_1) - 표정이 있는데 해당 위치에 캐릭터가 없습니다.\n",
							(j + 2)));
					}
					else if (!IsChrNumber)
					{
						sb.Append(string.Format("{0} 번째 줄 (pos_1) - 해당 캐릭터 번호가 없습니다.\n",
							(j + 2)));
					}
					else if (storyFlows[j].face_1.Equals(0))
					{
						sb.Append(string.Format("{0} 번째 줄 (pos_1) - 해당 위치에 캐릭터가 있는데 표정이 없습니다.\n",
							(j + 2)));
					}
					else if (ReferenceEquals(SpriteLoad(faceImgName, (CHARACTERS)chrNumber), null))
					{
						sb.Append(string.Format("{0} 번째 줄 (pos_1) - 해당 표정이 존재하지 않습니다.\n",
							(j + 2)));
					}
				}

				// Runs the same ordered checks as the pos_1 slot, using pos_2 and face_2.
				if(!string.IsNullOrEmpty(storyFlows[j].pos_2) || storyFlows[j].face_2 > 0)
				{ 
					string[] chrData = null;

					if (!string.IsNullOrEmpty(storyFlows[j].pos_2))
					{
						chrData = storyFlows[j].pos_2.Split('_');
					}

					int chrNumber = 0;

					bool IsChrNumber = false;

					if (!ReferenceEquals(chrData, null) &&
						 chrData.Length >= 0)
					{
						IsChrNumber = int.TryParse(chrData[0], out chrNumber);
					}

					EquipItem faceItem = null;

					string faceImgName = string.Empty;

					if (IsChrNumber)
					{
						faceItem = Singleton<LookManager>.Instance.GetEquipPartsItem(chrNumber, EQUIP_TYPE.face.ToString());

						faceImgName = faceItem.img + storyFlows[j].face_2.ToString();
					}

					if (string.IsNullOrEmpty(storyFlows[j].pos_2))
					{
						sb.Append(string.Format("{0} 번째 줄 (pos_2) - 표정이 있는데 해당 위치에 캐릭터가 없습니다.\n",
							(j + 2)));
					}
					else if (!IsChrNumber)
					{
						sb.Append(string.Format("{0} 번째 줄 (pos_2) - 해당 캐릭터 번호가 없습니다.\n",
							(j + 2)));
					} 
					else if (storyFlows[j].face_2.Equals(0))
					{
						sb.Append(string.Format("{0} 번째 줄 (pos_2) - 해당 위치에 캐릭터가 있는데 표정이 없습니다.\n",
							(j + 2)));
					}
					else if (ReferenceEquals(SpriteLoad(faceImgName, (CHARACTERS)chrNumber), null))
					{
						sb.Append(string.Format("{0} 번째 줄 (pos_2) - 해당 표정이 존재하지 않습니다.\n",
							(j + 2)));
					}
				}

				// Runs the same ordered checks again, using pos_3 and face_3.
				if(!string.IsNullOrEmpty(storyFlows[j].pos_3) || storyFlows[j].face_3 > 0)
				{ 
					string[] chrData = null;

					if (!string.IsNullOrEmpty(storyFlows[j].pos_3))
					{
						chrData = storyFlows[j].pos_3.Split('_');
					}

					int chrNumber = 0;

					bool IsChrNumber = false;

					if (!ReferenceEquals(chrData, null) &&
						 chrData.Length >= 0)
					{
						IsChrNumber = int.TryParse(chrData[0], out chrNumber);
					}

					EquipItem faceItem = null;

					string faceImgName = string.Empty;

					if (IsChrNumber)
					{
						faceItem = Singleton<LookManager>.Instance.GetEquipPartsItem(chrNumber, EQUIP_TYPE.face.ToString());

						faceImgName = faceItem.img + storyFlows[j].face_3.ToString();
					}

					if (string.IsNullOrEmpty(storyFlows[j].pos_3))
					{
						sb.Append(string.Format("{0} 번째 줄 (pos_3) - 표정이 있는데 해당 위치에 캐릭터가 없습니다.\n",
							(j + 2)));
					}
					else if (!IsChrNumber)
					{
						sb.Append(string.Format("{0} 번째 줄 (pos_3) - 해당 캐릭터 번호가 없습니다.\n",
							(j + 2)));
					}
					else if (storyFlows[j].face_3.Equals(0))
					{
						sb.Append(string.Format("{0} 번째 줄 (pos_3) - 해당 위치에 캐릭터가 있는데 표정이 없습니다.\n",
							(j + 2)));
					}
					else if (ReferenceEquals(SpriteLoad(faceImgName, (CHARACTERS)chrNumber), null))
					{
						sb.Append(string.Format("{0} 번째 줄 (pos_3) - 해당 표정이 존재하지 않습니다.\n",
							(j + 2)));
					}
				}
			}
		}

		// The report replaces the label text, and the debug layer opens even when nothing was
		// appended.
		debugLabel.text = sb.ToString();
		OnDebugOpen();
	}

	public void OnPointOpen()
	{
		pointLayer.SetActive(true);
	}

	public void OnPointClose()
	{
		pointLayer.SetActive(false);
	}

	public void OnDebugOpen()
	{
		debugLayer.SetActive(true);
	}

	public void OnDebugClose()
	{
		debugLayer.SetActive(false);
	}

	public void OnPointSet()
	{
		// An empty entry is ignored; text that is not a number makes int.Parse throw.
		if (string.IsNullOrEmpty(pointLabel.text))
		{ 
			return;
		}
		CHARACTERS chr = GetChrEnum(pointChrLabel.text);
		Singleton<CharacterManager>.Instance.AddPoint(chr, int.Parse(pointLabel.text));
		OnPointClose();
		Singleton<CloudManager>.Instance.DataSave();
	}

    public void OnInit()
    {
        // Every public field of SaveKeyStrings holds a save key by value, and each key found in
        // Prefs is deleted.
        SaveKeyStrings keyValue = new SaveKeyStrings();

        FieldInfo[] fields = keyValue.GetType().GetFields();
        for (int k = 0; k < fields.Length; k++)
        {
            string key = fields[k].GetValue(keyValue).ToString();
            if (Prefs.HasKey(key))
            {
                Prefs.DeleteKey(key);
            }
        }

        // The managers are reset first, then all PlayerPrefs are wiped, and the result is saved
        // through CloudManager.
        Singleton<LookManager>.Instance.Init();
        Singleton<UserInfoManager>.Instance.Init();
        Singleton<MissionManager>.Instance.Init();
        PlayerPrefs.DeleteAll();
        Singleton<CloudManager>.Instance.DataSave();

        // From any other scene it pops back to TitleScene by name; on the title scene itself it
        // refreshes that scene instead.
        BCScene nowScene = BCSceneManager.Instance.CurrentScene();
		if (nowScene.scene.name != "TitleScene")
		{ 
        	BCSceneManager.Instance.Action(BCSceneManager.ACTION.ACTION_POPFORNAME, "TitleScene");
		}
		else 
		{
			BCSceneManager.Instance.Action(BCSceneManager.ACTION.ACTION_REFRESH);
		}
	}

	CHARACTERS GetChrEnum(string _value)
	{
		// Matches the label against each character's name in three scripts. The first matching
		// branch wins, and WOOBIN is the fallback, so only these five values can come back.
		CHARACTERS chr = CHARACTERS.WOOBIN;
		if(_value.Contains("우빈") ||
			_value.Contains("Woobin") ||
			_value.Contains("宋宇彬"))
		{
			chr = CHARACTERS.WOOBIN;
		}
		else if(_value.Contains("해진") ||
			_value.Contains("Haejin") ||
			_value.Contains("徐海鎮"))
		{
			chr = CHARACTERS.HAEJIN;
		}
		else if(_value.Contains("도원") ||
			_value.Contains("Dohwon") ||
			_value.Contains("崔道原"))
		{
			chr = CHARACTERS.DOWON;
		}
		else if(_value.Contains("태희") ||
			_value.Contains("Taehee") ||
			_value.Contains("南泰俊"))
		{
			chr = CHARACTERS.TAEHEE;
		}
		else if(_value.Contains("파랑") ||
			_value.Contains("Parang") || 
            _value.Contains("奇藍"))
		{
			chr = CHARACTERS.PARANG;
		}

		return chr;
	}

    /// <summary>
    /// Reads the StoryFlow list for the current language and returns the fileName of the last entry
    /// whose day and part both match, or an empty string if none match.
    /// </summary>
    string GetStoryFileName(string _day, string _part)
	{
        string path = string.Format("Xml/{0}/Story/StoryFlow", BaseScene.LANGUAGE_TYPE);
		List<StoryFlowData> storyFlows = XmlParser.Read<StoryFlowData>(path);
		string result = string.Empty;
		for(int k = 0; k < storyFlows.Count; k++)
		{
			if(storyFlows[k].day.Equals(_day) &&
				storyFlows[k].part.Equals(_part))
			{
				result = storyFlows[k].fileName;
			}
		}

		return result;
	}

    /// <summary>
    /// Gives the language-specific story folder, with a trailing slash, for the five listed
    /// characters; any other value gives an empty string.
    /// </summary>
    string GetStoryPath(CHARACTERS _chr)
    {
        string result = string.Empty;

        switch (_chr)
        {
            case CHARACTERS.WOOBIN:
                result = string.Format("Xml/{0}/Story/Woobin/", BaseScene.LANGUAGE_TYPE);
                break;
            case CHARACTERS.HAEJIN:
                result = string.Format("Xml/{0}/Story/Haejin/", BaseScene.LANGUAGE_TYPE);
                break;
            case CHARACTERS.DOWON:
                result = string.Format("Xml/{0}/Story/Dowon/", BaseScene.LANGUAGE_TYPE);
                break;
            case CHARACTERS.TAEHEE:
                result = string.Format("Xml/{0}/Story/Taehee/", BaseScene.LANGUAGE_TYPE);
                break;
            case CHARACTERS.PARANG:
                result = string.Format("Xml/{0}/Story/Parang/", BaseScene.LANGUAGE_TYPE);
                break;
        }

        return result;
    }

    /// <summary>
    /// Maps an episode label to the day#part#x string of its first part only; an unknown label
    /// gives an empty string.
    /// </summary>
    string GetDayPartLine(string _value)
	{
		string result = string.Empty;
		if(!ReferenceEquals(_value, null))
		{ 
	   		switch(_value)
			{
				case "Track.0":
					result = "1#1#0";
					break;
				case "Track.1":
					result = "2#1#0";
					break;
				case "Date.1":
					result = "3#1#0";
					break;
				case "Track.2":
					result = "4#1#0";
					break;
				case "Event.1":
					result = "5#1#0";
					break;
				case "Track.3":
					result = "6#1#0";
					break;
				case "Date.2":
					result = "7#1#0";
					break;
				case "Track.4":
					result = "8#1#0";
					break;
				case "Event.2":
					result = "9#1#0";
					break;
				case "Track.5":
					result = "10#1#0";
					break;
				case "Track.6":
					result = "11#1#0";
					break;
				case "Event.3":
					result = "12#1#0";
					break;
				case "Track.7":
					result = "13#1#0";
					break;
				case "SpecialDate.1":
					result = "14#1#0";
					break;
				case "Track.8":
					result = "15#1#0";
					break;
				case "Ending":
					result = "16#1#0";
					break;
			}
		}

		return result;
	}

	/// <summary>
	/// Takes the same labels as GetDayPartLine, but multi-part episodes list every part separated
	/// by '/'.
	/// </summary>
	string[] GetDayPartLines(string _value)
	{
		string result = string.Empty;
		if(!ReferenceEquals(_value, null))
		{ 
	   		switch(_value)
			{
				case "Track.0":
					result = "1#1#0";
				break;
				case "Track.1":
					result = "2#1#0";
				break;
				case "Date.1":
					result = "3#1#0/3#2#0/3#3#0";
				break;
				case "Track.2":
					result = "4#1#0";
				break;
				case "Event.1":
					result = "5#1#0/5#2#0/5#3#0";
				break;
				case "Track.3":
					result = "6#1#0";
				break;
				case "Date.2":
					result = "7#1#0/7#2#0/7#3#0";
				break;
				case "Track.4":
					result = "8#1#0";
				break;
				case "Event.2":
					result = "9#1#0/9#2#0/9#3#0";
				break;
				case "Track.5":
					result = "10#1#0";
				break;
				case "Track.6":
					result = "11#1#0";
				break;
				case "Event.3":
					result = "12#1#0/12#2#0/12#3#0";
				break;
				case "Track.7":
					result = "13#1#0";
				break;
				case "SpecialDate.1":
					result = "14#1#0/14#2#0/14#3#0";
				break;
				case "Track.8":
					result = "15#1#0";
				break;
				case "Ending":
					result = "16#1#0/16#2#0";
				break;
			}
		}

		// An unknown label leaves result empty, so the split returns a one-element array holding
		// an empty string.
		return result.Split('/');
	}
}
