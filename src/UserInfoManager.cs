/*
 * Keeps the player's progress in Prefs under fixed string keys: star total, settings, chosen
 * characters, story position, purchases, endings seen, illustrations and SNS messages. Most
 * unordered records are comma-joined strings. Each method loads one into a HashSet, changes it,
 * and saves it back only when Add reports a new entry. SNS messages and cut tables are also held
 * in memory: Awake loads inventory, SNS and cuts, and Init reloads inventory and SNS. SNS inserts
 * form a pending batch that RemoveSNSMessage can undo until ClearRemoveData ends it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class UserInfoManager : Singleton<UserInfoManager>
{
	public int GetSNSMessageListCount
	{
		get
		{
			return this.mSNSMessageList.Count;
		}
	}

	/// <summary>
	/// The setter adds to the stored total rather than replacing it. For example, with 10 stored,
	/// userStar = -3 saves 7, raises OnStarPoint and plays the sound. Assigning 0 returns at once,
	/// with no event and no sound.
	/// </summary>
	public int userStar
	{
		get
		{
			return Prefs.Load<int>("userStarKey");
		}
		set
		{
			if (value == 0)
			{
				return;
			}
			int value2 = Prefs.Load<int>("userStarKey") + value;
			Prefs.Save<int>("userStarKey", value2);
			if (!object.Equals(Singleton<EventManager>.Instance.OnStarPoint, null))
			{
				Singleton<EventManager>.Instance.OnStarPoint();
			}
			Singleton<AudioManager>.Instance.PlaySFX("star");
		}
	}

	public bool isAdFree
	{
		get
		{
			return Prefs.Load<bool>("BecomeAdFreeKey");
		}
		// Saving false does not notify the ad library. Only true calls SetAdFree.
		set
		{
			Prefs.Save<bool>("BecomeAdFreeKey", value);
			if (value)
			{
				Day7ADLib.Instance.SetAdFree();
			}
		}
	}

	/// <summary>
	/// Reads 0.8 when nothing has been saved yet. The setter saves the category's volume read back
	/// after assignment, so the stored value is whatever the category holds, not necessarily the
	/// raw argument.
	/// </summary>
	public float bgmVolume
	{
		get
		{
			if (Prefs.HasKey("userBgmVolume"))
			{
				return Prefs.Load<float>("userBgmVolume");
			}
			return 0.8f;
		}
		set
		{
			AudioController.GetCategory("Bgm").Volume = value;
			Prefs.Save<float>("userBgmVolume", AudioController.GetCategory("Bgm").Volume);
		}
	}

	public float sfxVolume
	{
		get
		{
			if (Prefs.HasKey("userSfxVolume"))
			{
				return Prefs.Load<float>("userSfxVolume");
			}
			return 0.8f;
		}
		set
		{
			AudioController.GetCategory("SoundFX").Volume = value;
			Prefs.Save<float>("userSfxVolume", AudioController.GetCategory("SoundFX").Volume);
		}
	}

	public bool sawReview
	{
		get
		{
			return Prefs.Load<bool>("sawReviewKey");
		}
		set
		{
			Prefs.Save<bool>("sawReviewKey", value);
		}
	}

	public bool isFinishPrologue
	{
		get
		{
			return Prefs.Load<bool>("prologueKey");
		}
		set
		{
			Prefs.Save<bool>("prologueKey", value);
		}
	}

	public bool firstFinishPrologue
	{
		get
		{
			return Prefs.Load<bool>("firstPrologueKey");
		}
		set
		{
			Prefs.Save<bool>("firstPrologueKey", value);
		}
	}

	public bool viewAllEnding
	{
		get
		{
			return Prefs.Load<bool>("viewAllEndingKey");
		}
		set
		{
			Prefs.Save<bool>("viewAllEndingKey", value);
		}
	}

	public bool isTeaserAlbumPossess
	{
		get
		{
			return Prefs.Load<bool>("teaserAlbumKey");
		}
		set
		{
			Prefs.Save<bool>("teaserAlbumKey", value);
		}
	}

	/// <summary>
	/// Both reading and writing clamp to 1..10, so a stored 0 reads as 1 and 12 reads as 10. Every
	/// write also triggers a cloud save.
	/// </summary>
	public CHARACTERS attackMan
	{
		get
		{
			int num = Prefs.Load<int>("attackManKey");
			num = Mathf.Clamp(num, 1, 10);
			return (CHARACTERS)num;
		}
		set
		{
			value = (CHARACTERS)Mathf.Clamp((int)value, 1, 10);
			Prefs.Save<int>("attackManKey", (int)value);
			Singleton<CloudManager>.Instance.DataSave();
		}
	}

	public CHARACTERS storyMan
	{
		get
		{
			int num = Prefs.Load<int>("storyManKey");
			num = Mathf.Clamp(num, 1, 10);
			return (CHARACTERS)num;
		}
		set
		{
			value = (CHARACTERS)Mathf.Clamp((int)value, 1, 10);
			Prefs.Save<int>("storyManKey", (int)value);
			Singleton<CloudManager>.Instance.DataSave();
		}
	}

	/// <summary>
	/// Unlike attackMan and storyMan, this value is neither clamped nor cloud-saved.
	/// </summary>
	public CHARACTERS coupleLook
	{
		get
		{
			return (CHARACTERS)Prefs.Load<int>("coupleLook");
		}
		set
		{
			Prefs.Save<int>("coupleLook", (int)value);
		}
	}

	/// <summary>
	/// The value is stored as a string. A missing or empty entry reads as 0, and int.Parse throws
	/// on any non-numeric text.
	/// </summary>
	public int dayVideoCount
	{
		get
		{
			string text = Prefs.Load<string>("dayVideoKey");
			if (string.IsNullOrEmpty(text))
			{
				text = "0";
			}
			return int.Parse(text);
		}
		set
		{
			int num = this.dayVideoCount;
			num = value;
			// Whatever the current count is, the saved value is always the assigned value as a
			// decimal string.
			Prefs.Save<string>("dayVideoKey", num.ToString());
		}
	}

	/// <summary>
	/// This value is held only in memory and is never written to Prefs.
	/// </summary>
	public string curStoryDay { get; set; }

	/// <summary>
	/// CutInfoLoad runs only here, because its Dictionary.Add calls would throw on a second run
	/// over the filled tables.
	/// </summary>
	private void Awake()
	{
		this.mInventory.LoadInventory();
		this.SNSDataLoad();
		this.CutInfoLoad();
	}

	/// <summary>
	/// Cut tables and the viewed or shared cut sets are not reloaded here; only CutInit re-reads
	/// the latter.
	/// </summary>
	public void Init()
	{
		this.mInventory.LoadInventory();
		// The list and its keys are cleared first because SNSDataLoad inserts into them; without
		// this, reloading would duplicate every message or keep removed ones.
		this.mSNSMessageList.Clear();
		this.mPossessMessage.Clear();
		this.SNSDataLoad();
	}

	private void CutInfoLoad()
	{
		string fileName = string.Format("Xml/{0}/IllustOrMinicut/CutInfo", BaseScene.LANGUAGE_TYPE);
		List<CutInfo> list = XmlParser.Read<CutInfo>(fileName, false, false);
		for (int i = 0; i < list.Count; i++)
		{
			string key = list[i].cutName;
			// The name maps to idx, and idx maps to the full record. Add throws on a repeated
			// cutName or idx, so both must be unique in the XML.
			this.mCutDic.Add(key, list[i].idx);
			this.mCutInfoDic.Add(list[i].idx, list[i]);
		}
		this.CutInit();
	}

	/// <summary>
	/// Rebuilds the viewed-cut and shared-cut id sets from their comma lists. A missing or empty
	/// entry gives an empty set.
	/// </summary>
	public void CutInit()
	{
		string text = Prefs.Load<string>("illustCutKey");
		if (string.IsNullOrEmpty(text))
		{
			this.mCutIds = new HashSet<string>();
		}
		else
		{
			string[] data = text.Split(new char[]
			{
				','
			});
			this.mCutIds = new HashSet<string>(data);
		}
		string text2 = Prefs.Load<string>("illustShareKey");
		if (string.IsNullOrEmpty(text2))
		{
			this.mIllustShareIds = new HashSet<string>();
		}
		else
		{
			string[] data2 = text2.Split(new char[]
			{
				','
			});
			this.mIllustShareIds = new HashSet<string>(data2);
		}
	}

	public void PossessItem(int _itemNum)
	{
		this.mInventory.SaveAndAddItem(_itemNum);
	}

	/// <summary>
	/// Grants the five parts and then the set's own item number.
	/// </summary>
	public void PossessSetItem(SetItem _setItem)
	{
		this.PossessItem(_setItem.hair);
		this.PossessItem(_setItem.face);
		this.PossessItem(_setItem.top);
		this.PossessItem(_setItem.bottom);
		this.PossessItem(_setItem.acc);
		this.PossessItem(_setItem.num);
	}

	public void RemoveItem(int _itemNum)
	{
		this.mInventory.SaveAndRemoveItem(_itemNum);
	}

	/// <summary>
	/// The set is owned when all five parts are. This query also has a side effect: the first time
	/// it finds every part but not the set item, it grants the set item and adds 1 to mission 4.
	/// Later calls see the set item as owned and count nothing.
	/// </summary>
	public bool IsPossessSetItem(SetItem _setItem)
	{
		if (!this.IsPossessItem(_setItem.hair))
		{
			return false;
		}
		if (!this.IsPossessItem(_setItem.face))
		{
			return false;
		}
		if (!this.IsPossessItem(_setItem.top))
		{
			return false;
		}
		if (!this.IsPossessItem(_setItem.bottom))
		{
			return false;
		}
		if (!this.IsPossessItem(_setItem.acc))
		{
			return false;
		}
		if (!this.IsPossessItem(_setItem.num))
		{
			this.PossessItem(_setItem.num);
			Singleton<MissionManager>.Instance.AddMissionCount(4, 1);
		}
		return true;
	}

	/// <summary>
	/// Sums the price of each part not yet owned, skipping id 0. For example, with hair owned, face
	/// priced "100", top 0, bottom "50" and acc owned, the result is 150. The set's own item is not
	/// priced, and prices are strings parsed with int.Parse.
	/// </summary>
	public int GetSetItemPrice(SetItem _setItem)
	{
		int num = 0;
		if (!this.IsPossessItem(_setItem.hair) && _setItem.hair != 0)
		{
			num += int.Parse(Singleton<ItemManager>.Instance.GetItem<EquipItem>(_setItem.hair).price);
		}
		if (!this.IsPossessItem(_setItem.face) && _setItem.face != 0)
		{
			num += int.Parse(Singleton<ItemManager>.Instance.GetItem<EquipItem>(_setItem.face).price);
		}
		if (!this.IsPossessItem(_setItem.top) && _setItem.top != 0)
		{
			num += int.Parse(Singleton<ItemManager>.Instance.GetItem<EquipItem>(_setItem.top).price);
		}
		if (!this.IsPossessItem(_setItem.bottom) && _setItem.bottom != 0)
		{
			num += int.Parse(Singleton<ItemManager>.Instance.GetItem<EquipItem>(_setItem.bottom).price);
		}
		if (!this.IsPossessItem(_setItem.acc) && _setItem.acc != 0)
		{
			num += int.Parse(Singleton<ItemManager>.Instance.GetItem<EquipItem>(_setItem.acc).price);
		}
		return num;
	}

	/// <summary>
	/// True as soon as any one of the five parts is owned.
	/// </summary>
	public bool HasSetItemParts(SetItem _setItem)
	{
		return this.IsPossessItem(_setItem.hair) || this.IsPossessItem(_setItem.face) || this.IsPossessItem(_setItem.top) || this.IsPossessItem(_setItem.bottom) || this.IsPossessItem(_setItem.acc);
	}

	/// <summary>
	/// Uses the same rules as GetSetItemPrice, but sums the point field.
	/// </summary>
	public int GetSetItemPoint(SetItem _setItem)
	{
		int num = 0;
		if (!this.IsPossessItem(_setItem.hair) && _setItem.hair != 0)
		{
			num += int.Parse(Singleton<ItemManager>.Instance.GetItem<EquipItem>(_setItem.hair).point);
		}
		if (!this.IsPossessItem(_setItem.face) && _setItem.face != 0)
		{
			num += int.Parse(Singleton<ItemManager>.Instance.GetItem<EquipItem>(_setItem.face).point);
		}
		if (!this.IsPossessItem(_setItem.top) && _setItem.top != 0)
		{
			num += int.Parse(Singleton<ItemManager>.Instance.GetItem<EquipItem>(_setItem.top).point);
		}
		if (!this.IsPossessItem(_setItem.bottom) && _setItem.bottom != 0)
		{
			num += int.Parse(Singleton<ItemManager>.Instance.GetItem<EquipItem>(_setItem.bottom).point);
		}
		if (!this.IsPossessItem(_setItem.acc) && _setItem.acc != 0)
		{
			num += int.Parse(Singleton<ItemManager>.Instance.GetItem<EquipItem>(_setItem.acc).point);
		}
		return num;
	}

	public bool IsPossessItem(int _itemNum)
	{
		return this.mInventory.HasItem(_itemNum);
	}

	/// <summary>
	/// Each saved entry is "name#day", so every entry must contain '#'. The name picks the XML
	/// file, and the day is stamped on its messages. mPossessMessage is replaced first, so
	/// InsertSNSMessageData finds each key already present and does not save again. ClearRemoveData
	/// then empties the batch, so messages restored here cannot be undone.
	/// </summary>
	private void SNSDataLoad()
	{
		string text = Prefs.Load<string>("SNSDataListKey");
		if (!string.IsNullOrEmpty(text))
		{
			string[] array = text.Split(new char[]
			{
				','
			});
			this.mPossessMessage = new HashSet<string>(array);
			for (int i = 0; i < array.Length; i++)
			{
				string dataName = array[i].Split(new char[]
				{
					'#'
				})[0];
				string day = array[i].Split(new char[]
				{
					'#'
				})[1];
				this.InsertSNSMessageData(dataName, day);
			}
		}
		this.ClearRemoveData();
	}

	/// <summary>
	/// Each message goes to index 0, so the newest come first. A null day stamps today's date. The
	/// batch and its key join those RemoveSNSMessage undoes, the inserts since ClearRemoveData.
	/// </summary>
	public void InsertSNSMessageData(string _dataName, string _day = null)
	{
		string fileName = string.Format("Xml/{0}/SNS/{1}", BaseScene.LANGUAGE_TYPE, _dataName);
		string lastDay = string.Empty;
		List<SNSData> list = XmlParser.Read<SNSData>(fileName, false, false);
		this.mRemoveData.AddRange(list);
		// Taken once, so every message in the batch gets the same day.
		DateTime now = DateTime.Now;
		for (int i = 0; i < list.Count; i++)
		{
			if (object.Equals(_day, null))
			{
				list[i].day = now.ToString("yyyy. M. d.");
			}
			else
			{
				list[i].day = _day;
			}
			lastDay = list[i].day;
			// Inserting at 0 reverses file order: records A, B, C end up at the front as C, B, A.
			this.mSNSMessageList.Insert(0, list[i]);
		}
		// The key uses the last message's day. An empty XML list gives "name#", which reloads with
		// an empty day.
		string item = _dataName + "#" + lastDay;
		this.mRemoveDataString.Add(item);
		// When the key is already held, nothing is saved, but the messages above have still been
		// added to the list.
		if (this.mPossessMessage.Add(item))
		{
			Prefs.Save<string>("SNSDataListKey", string.Join(",", this.mPossessMessage.ToArray<string>()));
		}
		if (!object.Equals(Singleton<EventManager>.Instance.OnSNSDataAdd, null))
		{
			Singleton<EventManager>.Instance.OnSNSDataAdd();
		}
	}

	/// <summary>
	/// Undoes the inserts since the last ClearRemoveData. A second call does nothing, because the
	/// batch is cleared.
	/// </summary>
	public void RemoveSNSMessage()
	{
		if (this.mRemoveData.Count <= 0)
		{
			return;
		}
		for (int i = 0; i < this.mRemoveData.Count; i++)
		{
			this.mSNSMessageList.Remove(this.mRemoveData[i]);
		}
		// Count with Remove as the predicate deletes each batch key from mPossessMessage and
		// counts how many were present. Prefs is rewritten only if at least one key was removed.
		if (this.mRemoveDataString.Count(this.mPossessMessage.Remove) > 0)
		{
			Prefs.Save<string>("SNSDataListKey", string.Join(",", this.mPossessMessage.ToArray<string>()));
		}
		this.ClearRemoveData();
	}

	public void ClearRemoveData()
	{
		this.mRemoveData.Clear();
		this.mRemoveDataString.Clear();
	}

	/// <summary>
	/// Returns null past the end. A negative index still throws from the List indexer.
	/// </summary>
	public SNSData GetMessageData(int _index)
	{
		if (_index >= this.mSNSMessageList.Count)
		{
			return null;
		}
		return this.mSNSMessageList[_index];
	}

	/// <summary>
	/// The stored array is indexed by character value minus 1, and each slot holds "day#part#line".
	/// For example, "3#2#15" returns "3". With no array, or an empty slot, the result is "1".
	/// </summary>
	public string GetDay(CHARACTERS _chr)
	{
		string[] array = Prefs.Load<string[]>("storyDayKey");
		int num = (int)_chr - 1;
		if (object.Equals(array, null))
		{
			return "1";
		}
		if (string.IsNullOrEmpty(array[num]))
		{
			return "1";
		}
		return array[num].Split(new char[]
		{
			'#'
		})[0];
	}

	/// <summary>
	/// Returns the whole slot, or the start position "1#1#0" when nothing is saved for that
	/// character.
	/// </summary>
	public string GetDayPartLine(CHARACTERS _chr)
	{
		string[] array = Prefs.Load<string[]>("storyDayKey");
		int num = (int)_chr - 1;
		if (object.Equals(array, null))
		{
			return "1#1#0";
		}
		if (string.IsNullOrEmpty(array[num]))
		{
			return "1#1#0";
		}
		return array[num];
	}

	/// <summary>
	/// When no array exists, one is created with five slots, so only characters 1 to 5 fit. For
	/// example, character 2 with "4", "1", "7" sets slot 1 to "4#1#7".
	/// </summary>
	public void SetDayPartLine(CHARACTERS _chr, string _day, string _part, string _line)
	{
		string[] array = Prefs.Load<string[]>("storyDayKey");
		string value = string.Concat(new string[]
		{
			_day,
			"#",
			_part,
			"#",
			_line
		});
		int num = (int)_chr - 1;
		if (object.Equals(array, null))
		{
			array = new string[5];
			array[num] = value;
		}
		else
		{
			array[num] = value;
		}
		Prefs.Save<string[]>("storyDayKey", array);
	}

	/// <summary>
	/// _manId is a 1-based number string. The count replaces the stored value rather than adding to
	/// it, in a five-slot array created on first use.
	/// </summary>
	public void BuyVedioHint(string _manId, int _count)
	{
		int[] array = Prefs.Load<int[]>("videoHintKey");
		int num = int.Parse(_manId) - 1;
		if (object.Equals(array, null))
		{
			array = new int[5];
			array[num] = _count;
		}
		else
		{
			array[num] = _count;
		}
		Prefs.Save<int[]>("videoHintKey", array);
	}

	/// <summary>
	/// Reads 0 when no array has been saved yet.
	/// </summary>
	public int GetVedioHintCount(string _manId)
	{
		int[] array = Prefs.Load<int[]>("videoHintKey");
		int num = int.Parse(_manId) - 1;
		if (object.Equals(array, null))
		{
			return 0;
		}
		return array[num];
	}

	/// <summary>
	/// The stored ids are comma-joined, so an id must not contain a comma. Saving happens only when
	/// the id is new.
	/// </summary>
	public void BuyHint(string _manId)
	{
		string text = Prefs.Load<string>("hintKey");
		HashSet<string> hashSet = new HashSet<string>();
		if (!string.IsNullOrEmpty(text))
		{
			hashSet = new HashSet<string>(text.Split(new char[]
			{
				','
			}));
		}
		if (hashSet.Add(_manId))
		{
			Prefs.Save<string>("hintKey", string.Join(",", hashSet.ToArray<string>()));
		}
	}

	public bool HasHint(string _manId)
	{
		string text = Prefs.Load<string>("hintKey");
		HashSet<string> hashSet = new HashSet<string>();
		if (!string.IsNullOrEmpty(text))
		{
			hashSet = new HashSet<string>(text.Split(new char[]
			{
				','
			}));
		}
		return hashSet.Contains(_manId);
	}

	/// <summary>
	/// Uses the same comma-set pattern as BuyHint, under its own key.
	/// </summary>
	public void BuySelect(string _manDayId)
	{
		string text = Prefs.Load<string>("selectKey");
		HashSet<string> hashSet = new HashSet<string>();
		if (!string.IsNullOrEmpty(text))
		{
			hashSet = new HashSet<string>(text.Split(new char[]
			{
				','
			}));
		}
		if (hashSet.Add(_manDayId))
		{
			Prefs.Save<string>("selectKey", string.Join(",", hashSet.ToArray<string>()));
		}
	}

	public bool HasSelect(string _manDayId)
	{
		string text = Prefs.Load<string>("selectKey");
		HashSet<string> hashSet = new HashSet<string>();
		if (!string.IsNullOrEmpty(text))
		{
			hashSet = new HashSet<string>(text.Split(new char[]
			{
				','
			}));
		}
		return hashSet.Contains(_manDayId);
	}

	public void BuyPointSelect(string _manDayId)
	{
		string text = Prefs.Load<string>("selectPointKey");
		HashSet<string> hashSet = new HashSet<string>();
		if (!string.IsNullOrEmpty(text))
		{
			hashSet = new HashSet<string>(text.Split(new char[]
			{
				','
			}));
		}
		if (hashSet.Add(_manDayId))
		{
			Prefs.Save<string>("selectPointKey", string.Join(",", hashSet.ToArray<string>()));
		}
	}

	/// <summary>
	/// Removes the keys "{character}_1" through "{character}_16"; for character 3, that is "3_1" to
	/// "3_16". Unlike the Buy methods, it saves even when nothing was removed.
	/// </summary>
	public void RemovePointSelect(CHARACTERS _chr)
	{
		string text = Prefs.Load<string>("selectPointKey");
		HashSet<string> hashSet = new HashSet<string>();
		if (!string.IsNullOrEmpty(text))
		{
			hashSet = new HashSet<string>(text.Split(new char[]
			{
				','
			}));
		}
		for (int i = 1; i < 17; i++)
		{
			string item = string.Format("{0}_{1}", (int)_chr, i);
			hashSet.Remove(item);
		}
		Prefs.Save<string>("selectPointKey", string.Join(",", hashSet.ToArray<string>()));
	}

	public bool HasPointSelect(string _manDayId)
	{
		string text = Prefs.Load<string>("selectPointKey");
		HashSet<string> hashSet = new HashSet<string>();
		if (!string.IsNullOrEmpty(text))
		{
			hashSet = new HashSet<string>(text.Split(new char[]
			{
				','
			}));
		}
		return hashSet.Contains(_manDayId);
	}

	/// <summary>
	/// After recording the id, two one-time rewards are checked. The all-endings test reads
	/// happyEndingView, not this set. The first time all five happy endings are seen, it inserts
	/// message 11_06 and sets an alarm flag. The first call of all grants the teaser album with
	/// message 11_05. Both inserts join the pending SNS batch.
	/// </summary>
	public void ViewEnding(string _manId)
	{
		string text = Prefs.Load<string>("endingView");
		HashSet<string> hashSet = new HashSet<string>();
		if (!string.IsNullOrEmpty(text))
		{
			hashSet = new HashSet<string>(text.Split(new char[]
			{
				','
			}));
		}
		if (hashSet.Add(_manId))
		{
			Prefs.Save<string>("endingView", string.Join(",", hashSet.ToArray<string>()));
		}
		if (this.SawAllHappyEnding() && !this.viewAllEnding)
		{
			this.viewAllEnding = true;
			Singleton<UserInfoManager>.Instance.InsertSNSMessageData("11_06", null);
			Prefs.Save<bool>("fullAlrarmKey", true);
		}
		if (!this.isTeaserAlbumPossess)
		{
			this.isTeaserAlbumPossess = true;
			Singleton<UserInfoManager>.Instance.InsertSNSMessageData("11_05", null);
			Prefs.Save<bool>("teaserAlrarmKey", true);
		}
	}

	public bool SawEnding(string _manId)
	{
		string text = Prefs.Load<string>("endingView");
		HashSet<string> hashSet = new HashSet<string>();
		if (!string.IsNullOrEmpty(text))
		{
			hashSet = new HashSet<string>(text.Split(new char[]
			{
				','
			}));
		}
		return hashSet.Contains(_manId);
	}

	/// <summary>
	/// Checks happy-ending ids "1" through "5" and returns false at the first one missing.
	/// </summary>
	public bool SawAllHappyEnding()
	{
		for (int i = 1; i <= 5; i++)
		{
			if (!this.SawHappyEnding(i.ToString()))
			{
				return false;
			}
		}
		return true;
	}

	/// <summary>
	/// Mission 6 is counted only the first time each id is recorded.
	/// </summary>
	public void ViewFriendEnding(string _manId)
	{
		string text = Prefs.Load<string>("friendEndingView");
		HashSet<string> hashSet = new HashSet<string>();
		if (!string.IsNullOrEmpty(text))
		{
			hashSet = new HashSet<string>(text.Split(new char[]
			{
				','
			}));
		}
		if (hashSet.Add(_manId))
		{
			Prefs.Save<string>("friendEndingView", string.Join(",", hashSet.ToArray<string>()));
			Singleton<MissionManager>.Instance.AddMissionCount(6, 1);
		}
	}

	public bool SawFriendEnding(string _manId)
	{
		string text = Prefs.Load<string>("friendEndingView");
		HashSet<string> hashSet = new HashSet<string>();
		if (!string.IsNullOrEmpty(text))
		{
			hashSet = new HashSet<string>(text.Split(new char[]
			{
				','
			}));
		}
		return hashSet.Contains(_manId);
	}

	/// <summary>
	/// On the first view of each id, it counts mission 7, sets the achievement flag and grants that
	/// character's goods item. _manId is parsed as the CHARACTERS value.
	/// </summary>
	public void ViewHappyEnding(string _manId)
	{
		string text = Prefs.Load<string>("happyEndingView");
		HashSet<string> hashSet = new HashSet<string>();
		if (!string.IsNullOrEmpty(text))
		{
			hashSet = new HashSet<string>(text.Split(new char[]
			{
				','
			}));
		}
		if (hashSet.Add(_manId))
		{
			Prefs.Save<string>("happyEndingView", string.Join(",", hashSet.ToArray<string>()));
			Singleton<MissionManager>.Instance.AddMissionCount(7, 1);
			Prefs.Save<bool>("endingAchieveKey", true);
			this.PossessItem(Singleton<ItemManager>.Instance.GetGoodsItemNum((CHARACTERS)int.Parse(_manId)));
		}
	}

	public bool SawHappyEnding(string _manId)
	{
		string text = Prefs.Load<string>("happyEndingView");
		HashSet<string> hashSet = new HashSet<string>();
		if (!string.IsNullOrEmpty(text))
		{
			hashSet = new HashSet<string>(text.Split(new char[]
			{
				','
			}));
		}
		return hashSet.Contains(_manId);
	}

	/// <summary>
	/// Unknown cut names are ignored. The cut's idx is stored as a string in the comma list.
	/// </summary>
	public void ViewIllustOrMinicut(string _cutName)
	{
		if (!this.mCutDic.ContainsKey(_cutName))
		{
			return;
		}
		int num = this.mCutDic[_cutName];
		if (this.mCutIds.Add(num.ToString()))
		{
			Prefs.Save<string>("illustCutKey", string.Join(",", this.mCutIds.ToArray<string>()));
		}
	}

	public bool SawIllustOrMinicut(int _cutNum)
	{
		return this.mCutIds.Contains(_cutNum.ToString());
	}

	/// <summary>
	/// The dictionary indexer throws KeyNotFoundException for an unknown number; the name overload
	/// throws the same for an unknown name.
	/// </summary>
	public CutInfo GetIllustOrMinicutInfo(int _cutNum)
	{
		return this.mCutInfoDic[_cutNum];
	}

	public CutInfo GetIllustOrMinicutInfo(string _cutName)
	{
		return this.mCutInfoDic[this.mCutDic[_cutName]];
	}

	public void IllustShare(string _cutName)
	{
		if (!this.mCutDic.ContainsKey(_cutName))
		{
			return;
		}
		int num = this.mCutDic[_cutName];
		if (this.mIllustShareIds.Add(num.ToString()))
		{
			Prefs.Save<string>("illustShareKey", string.Join(",", this.mIllustShareIds.ToArray<string>()));
		}
	}

	/// <summary>
	/// Stays true until IllustShare records the cut. Unlike IllustShare, an unknown name throws
	/// here instead of being ignored.
	/// </summary>
	public bool CanIllustShare(string _cutName)
	{
		int num = this.mCutDic[_cutName];
		return !this.mIllustShareIds.Contains(num.ToString());
	}

	/// <summary>
	/// True only when both package flags are set and at least one hint has been bought, meaning
	/// hintKey is not empty.
	/// </summary>
	public bool AllPackage()
	{
		bool flag = Prefs.Load<bool>("maidPackageKey");
		if (!flag)
		{
			return false;
		}
		flag = Prefs.Load<bool>("starPacakageKey");
		if (!flag)
		{
			return false;
		}
		string value = Prefs.Load<string>("hintKey");
		flag = !string.IsNullOrEmpty(value);
		return flag;
	}

	private Inventory mInventory = new Inventory();

	/// <summary>
	/// Holds the "name#day" keys inserted since the last ClearRemoveData, matched one-to-one with
	/// the batches in mRemoveData.
	/// </summary>
	private List<string> mRemoveDataString = new List<string>();

	private Dictionary<string, int> mCutDic = new Dictionary<string, int>();

	private Dictionary<int, CutInfo> mCutInfoDic = new Dictionary<int, CutInfo>();

	private HashSet<string> mCutIds = new HashSet<string>();

	private HashSet<string> mIllustShareIds = new HashSet<string>();

	/// <summary>
	/// Mirrors the SNSDataListKey entries, so each saved entry is rebuilt once on load.
	/// </summary>
	private HashSet<string> mPossessMessage = new HashSet<string>();

	/// <summary>
	/// Holds the messages shown to the player, newest first.
	/// </summary>
	private List<SNSData> mSNSMessageList = new List<SNSData>();

	/// <summary>
	/// Holds the messages inserted since the last ClearRemoveData, which RemoveSNSMessage removes
	/// from the shown list.
	/// </summary>
	private List<SNSData> mRemoveData = new List<SNSData>();
}
