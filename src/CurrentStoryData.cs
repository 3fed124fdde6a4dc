/*
 * Serializable holder for a character number, day and line index.
 */
using System;

[Serializable]
public class CurrentStoryData
{
	private int characterNum;
	private int day;
	private int lineIndex;
}
