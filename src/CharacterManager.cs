/*
 * Defines the equipment part types and a singleton that holds character profiles loaded from an
 * XML file chosen by language. OnEnable loads the profile list once. GetProfile searches it by
 * characterNum, and the heroine name properties, point methods and ending check all go through
 * GetProfile. Heroine names are cached on the heroine's profile and mirrored to Prefs, and
 * HeroineNameChange puts them into text. CreateCharacter instantiates a character prefab from
 * Resources by number.
 */
using System;
using System.Xml;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Character loops over 0 to count minus 1 and casts each value to this enum, so members must keep
/// the default consecutive numbering.
/// </summary>
public enum EQUIP_TYPE
{
	body,
	hair,
	backHair,
	eyebrow,
	face,

	top,
	bottom,
	acc,
	acc_2,
	package,

	hood,
	ETC,
}

public class CharacterManager : Singleton<CharacterManager>
{
	private List<Profile> mProfileList = new List<Profile>();
	private bool mIsInit = false;
	#region heroineFirstName	:	<str> 	: 주인공 이름
	/// <summary>	<str> 	: 주인공 이름	
	/// </summary>
	public string heroineFirstName 
	{
		get 
		{ 
			//	first name null check
			Profile prof = GetProfile(CHARACTERS.HEROINE);
			// Falls back to Prefs when the cached name is empty, then turns null into empty, so
			// the getter returns a string and not null.
			if (string.IsNullOrEmpty(prof.firstName)) 
				prof.firstName = Prefs.Load<string>("userFirstNameKey");
			//	save null
			if (string.IsNullOrEmpty(prof.firstName)) 
				prof.firstName = string.Empty;
			//	return name
			return prof.firstName; 
		}
		set 
		{ 
			Profile prof = GetProfile(CHARACTERS.HEROINE);
			prof.firstName = value;
			// Updates the cache and Prefs together so the getter and Init agree.
			Prefs.Save("userFirstNameKey", value);
		}
	}
	#endregion
	#region heroineLastName	:	<str> : 주인공 성
	/// <summary>	<str> 	: 주인공 성	
	/// </summary>
	public string heroineLastName 
	{ 
		get 
		{
			//	last name null check
			Profile prof = GetProfile(CHARACTERS.HEROINE);
			// The same Prefs key spelling is used in the getter, the setter and Init; changing
			// only one of them loses saved names.
			if (string.IsNullOrEmpty(prof.lastName)) prof.lastName = Prefs.Load<string>("userLasNameKey");
			//	save null
			if (string.IsNullOrEmpty(prof.lastName)) prof.lastName = string.Empty;
			//	return name
			return prof.lastName; 
		}
		set
		{
			Profile prof = GetProfile(CHARACTERS.HEROINE);
			prof.lastName = value;
			Prefs.Save("userLasNameKey", value);

		}
	}
	#endregion
	#region heroineFullName	:	<str> : 주인공 전체 이름
	/// <summary>	<str> 	: 주인공 전체 이름
	/// </summary>
	public string heroineFullName {	get {	return heroineFirstName + heroineLastName;	}	}
	#endregion

	void OnEnable()
	{
		if(!mIsInit)
			LoadProfileData();
	}

	/// <summary>
	/// Reloads both names from Prefs, overwriting what the heroine's profile held.
	/// </summary>
	public void Init()
	{
		Profile profile = GetProfile(CHARACTERS.HEROINE);
		profile.firstName = Prefs.Load<string>("userFirstNameKey");
		profile.lastName = Prefs.Load<string>("userLasNameKey");
	}

	#region HeroineNameChange(string _text)	:	<Strings> : 이름 출력 변경 : 1(Name), 2(fullName)
	/// <summary> 이름 변경
	/// </summary>
	/// <param name="_text"></param>
	public string HeroineNameChange(string _text)
	{
		if(string.IsNullOrEmpty(_text))
			return string.Empty;

		string text = _text;
		// Tokens are replaced only when both names are set; otherwise the text comes back
		// unchanged.
		if(!string.IsNullOrEmpty(heroineFirstName) && !string.IsNullOrEmpty(heroineLastName))
		{
			if(BaseScene.LANGUAGE_TYPE == "TW")
			{
				string heroine_fullname = string.Format("{0}{1}", heroineFirstName, heroineLastName);
				// Order matters because "Name" is inside "fullName" and "lastName", so the longer
				// tokens go first. With first A and last B, TW gives fullName AB and Name B, while
				// other languages give A B and A.
				text = text.Replace("fullName", heroine_fullname);
				text = text.Replace("lastName", heroineLastName + "");
				text = text.Replace("Name", heroineLastName);

			}
			else
			{
				string heroine_fullname = string.Format("{0} {1}", heroineFirstName, heroineLastName);
				text = text.Replace("fullName", heroine_fullname);
				text = text.Replace("lastName", heroineFirstName + "");
				text = text.Replace("Name", heroineFirstName);
			}
		}

		return text;
	}
	/// <summary>	인물 번호	{ List<Profile> }
	/// </summary>
	public Profile GetProfile(CHARACTERS _chr)
	{
		int chrIndex = (int)_chr;

		// Linear search; the first profile with a matching characterNum wins.
		for(int i = 0; i < mProfileList.Count; i++)
			if(chrIndex.Equals(mProfileList[i].characterNum))
				return mProfileList[i];

		// When nothing matches, the error is logged and null is returned to the caller.
		Debug.LogError("Not Find Profile");

		return null;
	}
	/// <summary>	프로필 데이터 로드
	/// </summary>
	private void LoadProfileData()
	{
		//	XmlPath 	:	"Xml/Profile/Profile"
		string bPath = string.Format("Xml/{0}/Profile/Profile", BaseScene.LANGUAGE_TYPE);

		// The parsed list replaces the old one. On null, mIsInit stays false, so the next OnEnable
		// tries again.
		mProfileList = XmlParser.Read<Profile>(bPath, false, false);

		if(object.Equals(mProfileList, null))
		{
			Debug.LogError("Load Fail ProfileList");
			return;
		}

		mIsInit = true;
	}
	public void AddPoint(CHARACTERS _chr, int _point)
	{
		Profile profile = GetProfile(_chr);
		// Sets the stored point to _point rather than adding to it.
		profile.point = _point;
	}
	/// <summary>
	/// _chr 누군가의 Point를 초기화 시킨다.
	/// </summary>
	public void InitManPoint(CHARACTERS _chr)
	{
		for (int iter = 0; iter < mProfileList.Count; iter++)
		{
			if (mProfileList[iter].characterNum.Equals((int)_chr))
				mProfileList[iter].ManPointInit();
		}
	}
	/// <summary>	가장 Point가 많은 남자 반환
	/// </summary>
	/// <returns></returns>
	public CHARACTERS LargestPointMan()
	{
		// WOOBIN is returned when no male profile reaches a percentage above 0.
		CHARACTERS _chr = CHARACTERS.WOOBIN;
		int max = 0;

		for (int i = 0; i < mProfileList.Count; i++)
		{
			if(mProfileList[i].characterNum.Equals((int)CHARACTERS.HEROINE)) // 히로인 넘버일 경우 Continue
				continue;

			// Percent is point over maxPoint times 100, rounded down: 30 and "120" give 25.
			// Because the comparison is strict, a tie keeps the earlier profile.
			if (mProfileList[i].characterNum <= 10) //  남자 캐릭터 일 경우

				if (Mathf.FloorToInt(mProfileList[i].point / float.Parse(mProfileList[i].maxPoint) * 100) > max)
				{
					max = Mathf.FloorToInt(mProfileList[i].point / float.Parse(mProfileList[i].maxPoint) * 100);
					_chr = (CHARACTERS)mProfileList[i].characterNum;
				}
		}

		return _chr;
	}

	/// <summary>	해피 엔딩 커플 확인
	/// </summary>
	/// <param name="chr"></param> 확인할 캐릭터 번호
	public bool SawCoupleEnding(CHARACTERS _chr)
	{
		Profile profile = GetProfile(_chr);

		// maxPoint is stored as text; point 120 with maxPoint "120" counts as seen.
		return profile.point >= int.Parse(profile.maxPoint);
	}

    public GameObject CreateCharacter(CHARACTERS _chr)
    {
        int chr = (int)_chr;
        // Builds a Resources path from the enum's number; character 3 loads Character/Character_3.
        string path = Strings.sBuilder.AppendFormat("Character/Character_{0}", chr).ToString();

        GameObject obj;
        obj = GameObject.Instantiate(Resources.Load<GameObject>(path));
        // Resets local scale and position on the new instance.
        obj.transform.localScale = Vector3.one;
        obj.transform.localPosition = Vector3.zero;

        return obj;
    }
    #endregion

}
