/*
 * Serializable feed message record: character number, day, text, image, story link, type and music
 * fields.
 */
using System;

[Serializable]
public class SNSData
{
	public int chrNum;

	public string day;

	public string content;

	public string insertImg;

	public string fileName;

	public string storyName;

	public int type;

	public string musicName = string.Empty;

	public string musicFile = string.Empty;
}
