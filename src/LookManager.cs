/*
 * Keeps every character's outfit. Default sets come from the DefaultSet XML, worn items sit in one
 * CharacterEquipInfo per character, and a shared set of id strings mirrors them all. That set is
 * saved to Prefs as a comma-joined list under EQUIP_INFO_KEY. Init must run first, because it
 * creates the per-character entries that the other methods look up by number. Each change ends in
 * LookSaveAndChange, which calls Init on the spawned Character and saves the list again. Package
 * flags are saved separately, as a bool array.
 */
using System;
using System.Linq;
using System.Reflection;
using System.Collections.Generic;

public class LookManager : Singleton<LookManager>
{
	/// <summary>
	/// Characters currently spawned, by number; only these are redrawn after a change.
	/// </summary>
	private Dictionary<int, Character> mSpawnChr	= new Dictionary<int, Character>();
	private Dictionary<int, SetItem> mDefaultEquipInfo	= new Dictionary<int, SetItem>();
	private Dictionary<int, EquipInfo> mCurEquipInfo	= new Dictionary<int, EquipInfo>();
	/// <summary>
	/// One entry per character listed in DefaultSet; any other number makes Equip throw
	/// KeyNotFoundException.
	/// </summary>
	private Dictionary<int, CharacterEquipInfo> mChrsEquipInfo	= new Dictionary<int, CharacterEquipInfo>();
	/// <summary>
	/// Union of all characters' worn ids as strings; this is the exact list that is saved and
	/// reloaded.
	/// </summary>
	private HashSet<string> mChrsEquipItemIds	= new HashSet<string>();

	// constructor
	public LookManager() {}

	// 초기화
	public void Init()
	{
		mDefaultEquipInfo.Clear();
		mChrsEquipInfo.Clear();
		mChrsEquipItemIds.Clear();

		// Default 데이터 초기화
		string filePath		= string.Format("Xml/{0}/Item/DefaultSet", BaseScene.LANGUAGE_TYPE);
		List<DefaultSet> defaultSet	= XmlParser.Read<DefaultSet>(filePath, false, false);
		for (int i = 0; i < defaultSet.Count; i++)
		{
			SetItem setItem	= Singleton<ItemManager>.Instance.GetItem<SetItem>(defaultSet[i].setNum);
			mDefaultEquipInfo.Add(defaultSet[i].characterNum, setItem);
			CharacterEquipInfo charEquipInfo	= new CharacterEquipInfo();
			mChrsEquipInfo.Add(defaultSet[i].characterNum, charEquipInfo);
		}

		string equipInfoKeyLink	= Prefs.Load<string>(SaveKeyStrings.EQUIP_INFO_KEY);

		// 의상을 저장한 데이터가 없으면
		if (string.IsNullOrEmpty(equipInfoKeyLink))
		{
			for (int i = 0; i < defaultSet.Count; i++)
			{
				SetItem setItem	= mDefaultEquipInfo[defaultSet[i].characterNum];
				for (int j = 0; j < Enum.GetNames(typeof(EQUIP_TYPE)).Length; j++)
				{
					// Slots are read by reflection: each EQUIP_TYPE name is looked up as a SetItem
					// field, and names with no such field are skipped.
					FieldInfo info	= setItem.GetType().GetField(Enum.GetName(typeof(EQUIP_TYPE), j));

					if(object.Equals(info, null)) continue;

					string num		= info.GetValue(setItem).ToString();
					if (!string.IsNullOrEmpty(num))
					{
						mChrsEquipItemIds.Add(num);
					}
				}
			}
		}
		// 저장된 데이터 불러옴
		else
		{
			string[] equipInfos			= equipInfoKeyLink.Split(',');
			// Saved ids are taken as they are, with duplicates collapsing in the set. Each must
			// parse as an int for the Equip loop below.
			mChrsEquipItemIds			= new HashSet<string>(equipInfos);
		}

		// Equip changes mChrsEquipItemIds, so the loop walks a copy of it.
		foreach (var itemId in mChrsEquipItemIds.ToArray())
		{
			// Equipping the ids one by one rebuilds each CharacterEquipInfo. When two ids share a
			// slot, the later one in set order wins and the earlier is dropped from the list.
			Equip(int.Parse(itemId));
		}
	}

	// 의상 착용
	public void Equip(int _itemNum)
	{
		EquipItem item		= Singleton<ItemManager>.Instance.GetItem<EquipItem>(_itemNum);
		if(object.Equals(item, null)) return;

		// SetEquipItem returns the id displaced from the same slot, or empty. It is removed here
		// so the shared list drops what the character no longer wears there.
		string unEquipItemId	= mChrsEquipInfo[item.chrNum].SetEquipItem(_itemNum.ToString());

		// Equip ID Save
		if (!string.IsNullOrEmpty(unEquipItemId))
		{
			mChrsEquipItemIds.Remove(unEquipItemId);
		}
		mChrsEquipItemIds.Add(_itemNum.ToString());

		LookSaveAndChange(item.chrNum);
	}

	/// <summary>
	/// Same as Equip, but finishes through LookSaveAndChangeItem, which may first put _chr back
	/// into its default set.
	/// </summary>
	public void EquipItem(int _itemNum, CHARACTERS _chr)
	{
		EquipItem item		= Singleton<ItemManager>.Instance.GetItem<EquipItem>(_itemNum);
		if(object.Equals(item, null)) return;

		string unEquipItemId	= mChrsEquipInfo[item.chrNum].SetEquipItem(_itemNum.ToString());

		// Equip ID Save
		if (!string.IsNullOrEmpty(unEquipItemId))
		{
			mChrsEquipItemIds.Remove(unEquipItemId);
		}
		mChrsEquipItemIds.Add(_itemNum.ToString());

		LookSaveAndChangeItem(item.chrNum, _chr);
	}

	/// <summary>
	/// 룩 저장하고 체인지 아이템.
	/// 커플룩일시 선택한 코디의 파츠 착용.
	/// </summary>
	/// <param name="_chrNum">Chr number.</param>
	/// <param name="_chr">Chr.</param>
	private void LookSaveAndChangeItem(int _chrNum, CHARACTERS _chr)
	{
		if(mSpawnChr.ContainsKey(_chrNum))
		{
			string bodyName		= mSpawnChr[_chrNum].spriteBody.sprite2D.name;

			// When the item's spawned character shows the body sprite named for _chr (b1 for
			// WOOBIN through b5 for PARANG), _chr's default set is applied without the package
			// flag before redrawing.
			if (_chr == CHARACTERS.WOOBIN && bodyName.Equals("b1_body_2"))
				SetItemEquip(GetDefaultInfo((int)_chr), false);
			else if (_chr == CHARACTERS.HAEJIN && bodyName.Equals("b2_body_2"))
				SetItemEquip(GetDefaultInfo((int)_chr), false);
			else if (_chr == CHARACTERS.DOWON && bodyName.Equals("b3_body_2"))
				SetItemEquip(GetDefaultInfo((int)_chr), false);
			else if (_chr == CHARACTERS.TAEHEE && bodyName.Equals("b4_body_2"))
				SetItemEquip(GetDefaultInfo((int)_chr), false);
			else if (_chr == CHARACTERS.PARANG && bodyName.Equals("b5_body_2"))
				SetItemEquip(GetDefaultInfo((int)_chr), false);
			mSpawnChr[_chrNum].Init();
		}
		Prefs.Save<string>(SaveKeyStrings.EQUIP_INFO_KEY, string.Join(",", mChrsEquipItemIds.ToArray())); 
	}

	/// <summary>
	/// 기본 아이템 착용.
	/// </summary>
	/// <param name="_chrNum">Chr number.</param>
	/// <param name="_type">Type.</param>
	public void DefaultItem(int _chrNum, EQUIP_TYPE _type)
	{
		SetItem setItem		= GetDefaultInfo(_chrNum);
		// A positive default is worn, and zero or less empties the slot. The slot name doubles as
		// the parts key for stripping, so EquipItem.parts values must match EQUIP_TYPE names.
		int itemNum			= (int)setItem.GetType().GetField(_type.ToString()).GetValue(setItem);
		if (itemNum > 0)
		{
			Equip(itemNum);
		}
		else
		{
			// Strip Item
			string id		= mChrsEquipInfo[_chrNum].SetStripItem(_type.ToString());
			if (!string.IsNullOrEmpty(id))
			{
				mChrsEquipItemIds.Remove(id);
			}
			LookSaveAndChange(_chrNum);
		}

		// 공개생 후드 종속 착용
		if (_chrNum.Equals((int)CHARACTERS.PARANG) &&  _type.Equals( EQUIP_TYPE.top ) )
			DefaultItem((int)CHARACTERS.PARANG, EQUIP_TYPE.hood);

	}

	/// <summary>
	/// 해당 캐릭터가 패키지를 착용하는지.
	/// </summary>
	/// <returns><c>true</c>, if package was ised, <c>false</c> otherwise.</returns>
	/// <param name="_chrNum">Chr number.</param>
	public bool IsPackage(int _chrNum)
	{
		// Numbers above 11 have no flag, and 11 is folded onto index 6, the same slot character 6
		// uses. For example, IsPackage(11) reads datas[6] and IsPackage(3) reads datas[3].
		if(_chrNum > 11) return false;

		bool[] datas	= Prefs.Load<bool[]>(SaveKeyStrings.EQUIP_PACKAGE);

		int num		= _chrNum;
		if (object.Equals(num, 11)) num = 6;
		if(object.Equals(datas, null)) return false;
		return datas[num];
	}

	/// <summary>
	/// 캐릭터의 상태를 저장한다.
	/// </summary>
	/// <param name="_chrNum">Chr number.</param>
	/// <param name="_isPackage">Is package.</param>
	public void SetPackage(int _chrNum, bool _isPackage)
	{
		bool[] datas	= Prefs.Load<bool[]>(SaveKeyStrings.EQUIP_PACKAGE);

		int num		= _chrNum;
		if (object.Equals(num, 11)) num = 6;

		if(object.Equals(datas, null))
		{
			datas		= new bool[7];
			datas[num]		= _isPackage;
		}
		else
		{
			datas[num]	= _isPackage;
		}

		Prefs.Save<bool[]>(SaveKeyStrings.EQUIP_PACKAGE, datas);
	}

	/// <summary>
	/// 세트로 의상을 착용.
	/// </summary>
	/// <param name="_setItem">Set item.</param>
	public void SetItemEquip(SetItem _setItem, bool _isPakage = false)
	{
		// The flag is stored for the set's own character, so the default argument false clears it.
		SetPackage(_setItem.chrNum, _isPakage);

		for (int i = 0; i < Enum.GetValues(typeof(EQUIP_TYPE)).Length; i++)
		{
			string type		= ((EQUIP_TYPE)i).ToString();

			FieldInfo info	= _setItem.GetType().GetField(type);

			if(object.Equals(info, null)) continue;

			int itemNum		= (int)info.GetValue(_setItem);

			// An empty slot in the set falls back to the character's default for that slot, which
			// may itself strip it. The slot therefore ends up holding the default item or nothing.
			if (itemNum <= 0)
				DefaultItem(_setItem.chrNum, (EQUIP_TYPE)i);
			else
				Equip(itemNum);
		}
		LookSaveAndChange(_setItem.chrNum);
	}

	//커플룩 입히기
	public void EquipCoupleLook(CHARACTERS _chr)
	{                                
		// Two package set numbers for _chr, read at indexes 0 and 1.
		int[] packageNum = Singleton<ItemManager>.Instance.GetCoupleItemNum(_chr);

		// The previous partner, if coupleLook is non-negative, returns to its default set first.
		// The heroine and _chr are then reset before both package sets go on with the package
		// flag.
		if((int)Singleton<UserInfoManager>.Instance.coupleLook >= 0) SetItemEquip(GetDefaultInfo((int)Singleton<UserInfoManager>.Instance.coupleLook));
		SetItemEquip(GetDefaultInfo((int)CHARACTERS.HEROINE));
		SetItemEquip(GetDefaultInfo((int)_chr));
		SetItemEquip(Singleton<ItemManager>.Instance.GetItem<SetItem>(packageNum[0]), true);
		SetItemEquip(Singleton<ItemManager>.Instance.GetItem<SetItem>(packageNum[1]), true);

		Singleton<UserInfoManager>.Instance.coupleLook = _chr;
	}

	/// <summary>
	/// 캐릭터 커플룩 입은 상태에서 원래대로 옷 입히기.
	/// </summary>
	public void StripCoupleLook()
	{
		CHARACTERS chr	= Singleton<UserInfoManager>.Instance.coupleLook;
		// HEROINE in coupleLook marks that no couple look is worn.
		if(chr.Equals(CHARACTERS.HEROINE)) return;

		Singleton<UserInfoManager>.Instance.coupleLook = CHARACTERS.HEROINE;

		SetItemEquip(GetDefaultInfo((int)CHARACTERS.HEROINE));
		SetItemEquip(GetDefaultInfo((int)chr));
	}


	/// <summary>
	/// 세트 아이템이 세트로 입혀져 있는지 확인.
	/// </summary>
	/// <param name="_setItem">Set item.</param>
	public bool IsEquipSetItem(SetItem _setItem)
	{
		// Only body, hair, face, top, bottom and acc are compared; eyebrow, acc_2, hood and
		// package may differ.
		if (!IsEquipItem(_setItem.body)) return false;
		if (!IsEquipItem(_setItem.hair)) return false;
		if (!IsEquipItem(_setItem.face)) return false;
		if (!IsEquipItem(_setItem.top)) return false;
		if (!IsEquipItem(_setItem.bottom)) return false;
		if (!IsEquipItem(_setItem.acc)) return false;

		// The first time a full set is found worn, it becomes possessed, mission counter 4 gets
		// one, and the cloud save runs; later checks skip this.
		if (!Singleton<UserInfoManager>.Instance.IsPossessItem(_setItem.num))
		{
			Singleton<UserInfoManager>.Instance.PossessItem(_setItem.num);
			Singleton<MissionManager>.Instance.AddMissionCount(4, 1);
			Singleton<CloudManager>.Instance.DataSave();
		}
		return true;
	}

	/// <summary>
	/// 아이템의 착용상태를 확인.
	/// </summary>
	/// <returns><c>true</c>, if equip item was ised, <c>false</c> otherwise.</returns>
	/// <param name="_itemNum">Item number.</param>
	public bool IsEquipItem(int _itemNum) { return mChrsEquipItemIds.Contains(_itemNum.ToString()); }

	// 룩 저장하고 체인지
	private void LookSaveAndChange(int _chrNum)
	{
		if(mSpawnChr.ContainsKey(_chrNum))
		mSpawnChr[_chrNum].Init();
		Prefs.Save<string>(SaveKeyStrings.EQUIP_INFO_KEY, string.Join(",", mChrsEquipItemIds.ToArray())); 
	}

	/// <summary>
	/// 캐릭터 생성시 리스트에 추가.
	/// </summary>
	/// <param name="_num">Number.</param>
	public void AddCharacter(int _num, Character _chrClass)
	{
		if(mSpawnChr.ContainsKey(_num)) return;
		mSpawnChr.Add(_num, _chrClass);
	}

	/// <summary>
	/// 캐릭터 소멸시 캐릭터 리스트에서 삭제.
	/// </summary>
	/// <param name="_num">Number.</param>
	public void RemoveCharacter(int _num, Character _chrClass)
	{
		// Removes only the same instance that was added.
		if(!mSpawnChr.ContainsKey(_num) || !object.Equals(mSpawnChr[_num], _chrClass)) return;
		mSpawnChr.Remove(_num);
	}

	public SetItem GetDefaultInfo(int _chrNum)
	{
		return mDefaultEquipInfo[_chrNum];
	}

	public string[] GetEquipItemIds(int _chrNum)
	{
		return mChrsEquipInfo[_chrNum].equipItemIds.ToArray();
	}

	public EquipItem GetEquipPartsItem(int _chrNum, string _parts)
	{
		// Throws KeyNotFoundException when that part is not worn, because SetStripItem removes the
		// key instead of storing null.
		return mChrsEquipInfo[_chrNum].equipItems[_parts];
	}
}
