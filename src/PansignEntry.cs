/*
 * Lets the player edit the heroine's names and birthday: inputs are prefilled from
 * CharacterManager, month and day edits are clamped, OnEntry validates, and the confirmed OnSet
 * writes the values back and leaves for WaitScene.
 */
using UnityEngine;

public class PansignEntry : BCLayer {
	public UILabel firstNameTitle;
	public UILabel lastNameTitle;
	public UILabel firstName;
	public UILabel lastName;
	public UILabel month;
	public UILabel day;

	public UIInput firstInput;
	public UIInput lastInput;
	public UIInput monthInput;
	public UIInput dayInput;

	public override void StartLayer()
	{
		base.StartLayer();
		gameObject.SetActive( true );	
	}

	public override void EndLayer()
	{
		base.EndLayer();
		gameObject.SetActive( false );
	}

	void Start () {

		//创建名字和姓氏UI
		if (BaseScene.LANGUAGE_TYPE == "TW"){
			firstNameTitle.text = Localization.Get("Text_170");
			lastNameTitle.text  = Localization.Get("Text_171");

		}else{
			firstNameTitle.text = Localization.Get("Text_171");
			lastNameTitle.text  = Localization.Get("Text_170");
		}
		Init();

	}

	/// <summary>
	/// Prefills from stored heroine names and profile month and day, so the screen reopens with the
	/// saved values.
	/// </summary>
	void Init(){
		string _firstname = Singleton<CharacterManager>.Instance.heroineFirstName;
		string _lastname  = Singleton<CharacterManager>.Instance.heroineLastName;

		Profile profile = Singleton<CharacterManager>.Instance.GetProfile( CHARACTERS.HEROINE );
		string _month = profile.month;
		string _day   = profile.day;


		firstInput.value = _firstname;
		lastInput.value  = _lastname;
		monthInput.value = _month;
		dayInput.value   = _day;
	}

	public void OnEntry() {
		// Checks the bound labels, not the inputs: any empty one shows an OK popup and stops,
		// otherwise a YES_NO popup gets OnSet as its callback.
		if ( string.IsNullOrEmpty( firstName.text ) || 
		     string.IsNullOrEmpty( lastName.text ) ||
		     string.IsNullOrEmpty( month.text ) || 
		     string.IsNullOrEmpty( day.text ) ) {
			PopupManager.Instance.CallPopup( PopupManager.POPUP_TYPE.OK, Localization.Get("Text_344"), Localization.Get("Text_70"), true );
			return;
		}
		PopupManager.Instance.CallPopup( PopupManager.POPUP_TYPE.YES_NO, Localization.Get("Text_71"), Localization.Get("Text_72"), true, OnSet );
	}

	public void OnFirstChange()
	{
		// Strips newlines so a name stays on one line.
		firstInput.value = firstInput.value.Replace(System.Environment.NewLine, string.Empty);
	}

	public void OnLastChange()
	{
		lastInput.value = lastInput.value.Replace(System.Environment.NewLine, string.Empty);
	}

	public void OnMonthChange() {
		int val = 1;

		// Non-numeric text is left as is; numbers are clamped to 1..12, e.g. 0 becomes 1 and 15
		// becomes 12.
		if ( !int.TryParse( month.text, out val ) )
			return;

		if ( val <= 0 )
		{
			monthInput.value = "1";
		}
		else if ( val > 12 )
		{
			monthInput.value = "12";
		}
	}

	public void OnDayChange() {
		int val = 1;

		// Clamps to 1..31 without checking the month, so day 31 passes with month 2.
		if ( !int.TryParse( day.text, out val ) )
			return;

		if ( val <= 0 )
		{
			dayInput.value = "1";
		}
		else if ( val > 31 )
		{
			dayInput.value = "31";
		}
	}

	public void OnSet() {
		Singleton<CharacterManager>.Instance.heroineFirstName 	= firstName.text;
		Singleton<CharacterManager>.Instance.heroineLastName	= lastName.text;

		Profile profile = Singleton<CharacterManager>.Instance.GetProfile( CHARACTERS.HEROINE );
		profile.month = month.text;
		profile.day   = day.text;
		// The birthday string fills the localized pattern with month as argument 0 and day as 1.
		profile.birthday = string.Format( Localization.Get("Text_73"), month.text, day.text );

		// Marks the prologue finished before the scene is replaced, then sends stat 1000 and saves
		// to the cloud.
		Singleton<UserInfoManager>.Instance.isFinishPrologue = true;
		Singleton<UserInfoManager>.Instance.firstFinishPrologue = true;
		BCSceneManager.Instance.Action( BCSceneManager.ACTION.ACTION_REPLACE, "WaitScene" );

		Singleton<StatsInfoManager>.Instance.SendStats( "1000", 0, null );
		Singleton<CloudManager>.Instance.DataSave();
	}
}
