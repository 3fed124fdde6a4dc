/*
 * Describes one cut: its index, kind, source character, and thumbnail, data and share names.
 */
using System;

public class CutInfo
{
	/** 컷의 종류 */
	public enum TYPE
	{
		MINICUT = 1,
		DATE_1 ,
		DATE_2 ,
		DATE_3 ,
		COUPLE
	}

	public int idx;
	public int type;
	public int chr;		//! 찍었던 캐릭터의 Index
	public string cutName;
	public string thumbnail;
	public string dataName;
	public string shareName;
	public string shareMent;
}
