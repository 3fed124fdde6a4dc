/*
 * Holds a character's profile texts and maps its birthday and point properties onto saved Prefs
 * values. Only character 0 reads and writes the birthday keys; any other number gets empty month
 * and day and a birthday kept in memory. Points come from ATTRACTIVE_POINT_KEY for character 0,
 * and from index characterNum-1 of the FAVORITE_POINT_KEY array for 1 to 10. Adding points is
 * capped at maxPoint, which must parse as an int.
 */
using System;

public class Profile
{
	public int characterNum;
	public string firstName;
	public string lastName;
	public string age;
	public string height;
	private string mBirthday;
	public string school;
	public string description;
	public string photo;

	public string maxPoint;

	public string fullName {
		get {
			// Strings.sBuilder gives a fresh builder on each read.
			return Strings.sBuilder.AppendFormat("{0}{1}", firstName, lastName).ToString();
		}
	}

	// 생일
	public string month	{
		get {
			string result	= string.Empty;
			if(characterNum.Equals(0)) result	= Prefs.Load<string>(SaveKeyStrings.BIRTHDAY_MONTH_KEY);
			return result;
		} set {
			if(characterNum.Equals(0)) Prefs.Save<string>(SaveKeyStrings.BIRTHDAY_MONTH_KEY, value);
		}
	}
	public string day {
		get {
			string result	= string.Empty;
			if(characterNum.Equals(0)) result	= Prefs.Load<string>(SaveKeyStrings.BIRTHDAY_DAY_KEY); 
			return result;
		} set {
			if(characterNum.Equals(0)) Prefs.Save<string>(SaveKeyStrings.BIRTHDAY_DAY_KEY, value); 
		}
	}
	public string birthday {
		get {
			// For character 0 each read reloads the birthday from Prefs; other characters return
			// the last value set.
			if(characterNum.Equals(0))
				mBirthday	= Prefs.Load<string>(SaveKeyStrings.USER_BIRTHDAY_KEY); 
			return mBirthday;
		} set {
			mBirthday	= value;
			if(characterNum.Equals(0))
				Prefs.Save<string>(SaveKeyStrings.USER_BIRTHDAY_KEY, value); 
		}
	}

	// 각 캐릭터에 대한 포인트를 저장한다.
	public int point {
		get {
			if(characterNum < 0) return 0;
			if(characterNum.Equals(0)) 
				return Prefs.Load<int>(SaveKeyStrings.ATTRACTIVE_POINT_KEY);
			else if(characterNum <= 10)
			{
				int[] datas	= Prefs.Load<int[]>(SaveKeyStrings.FAVORITE_POINT_KEY);
				// Character n uses index n-1; for example, character 3 reads datas[2].
				int num		= characterNum - 1 ;
				if(object.Equals(datas, null)) return 0;
				return datas[num];
			}

			return 0;
		}

		set {
			// The setter adds value to the stored total instead of replacing it. With 40 saved,
			// max 100 and value 70, the sum 110 is saved as 100.
			int max			= int.Parse(maxPoint);
			if(characterNum.Equals(0))// 히로인 일 경우
			{
				int point = Prefs.Load<int>(SaveKeyStrings.ATTRACTIVE_POINT_KEY) + value;
				if (point > max) point = max;
				Prefs.Save<int>(SaveKeyStrings.ATTRACTIVE_POINT_KEY, point);
			}
			else if(characterNum <= 10)
			{
				int[] datas	= Prefs.Load<int[]>(SaveKeyStrings.FAVORITE_POINT_KEY);
				int num		= characterNum - 1 ;
				if(object.Equals(datas, null))
				{
					datas	= new int[5];
					datas[num]	+= value;
				}
				else
					datas[num]	+= value;
				
				if (datas[num] > max) datas[num] = max;
				
				Prefs.Save<int[]>(SaveKeyStrings.FAVORITE_POINT_KEY, datas);
			}
		}
	}

	/// <summary>
	/// 히로인과 캐릭터의 관계를 초기화.
	/// </summary>
	public void ManPointInit()
	{
		int[] datas	= Prefs.Load<int[]>(SaveKeyStrings.FAVORITE_POINT_KEY);
		int num		= characterNum - 1 ;
		
		if(object.Equals(datas, null))
		{
			datas	= new int[5];
			datas[num]	= 0;
		}
		else
		{
			datas[num]	= 0;
		}
		
		Prefs.Save<int[]>(SaveKeyStrings.FAVORITE_POINT_KEY, datas);
	}
}
