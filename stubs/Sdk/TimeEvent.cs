// Stand-in for the maker's time-event service (TimeEventManager, DataServerEvent): events are read from <GameServer.Folder>/events.xml, each given once per user id (remembered in events_given.txt beside the prefs); answers come on the next frame.
using System;
using System.Collections;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Xml;
using System.Xml.Linq;
using UnityEngine;

public class DataServerEvent
{
	public class Reward
	{
		public int compIdx;
		public int compCnt;
		public string compDesc;
	}

	public string evtName;
	public Reward[] compList;
}

public class TimeEventManager : SA.Common.Pattern.Singleton<TimeEventManager>
{
	public event Action<DataServerEvent> OnHasEvent;

	public void CheckEvent()
	{
		StartCoroutine(Check());
	}

	// Raises OnHasEvent for each event whose start and end contain the server time and that this user has not been given.
	IEnumerator Check()
	{
		yield return null;
		XElement[] events;
		try
		{
			events = XDocument.Load(Path.Combine(GameServer.Folder, "events.xml")).Root.Elements("event").ToArray();
		}
		catch (Exception e) when (e is IOException || e is XmlException || e is UnauthorizedAccessException)
		{
			Debug.LogWarning("TimeEventManager: " + e.Message);
			yield break;
		}
		DateTime now = GameServer.Now;
		foreach (XElement e in events)
		{
			if (now < Date(e, "start") || now > Date(e, "end") || OnHasEvent == null || !CouponID.Once("events_given.txt", (string)e.Attribute("name"))) continue;
			OnHasEvent(new DataServerEvent
			{
				evtName = (string)e.Attribute("name"),
				compList = e.Elements("reward").Select(r => new DataServerEvent.Reward { compIdx = (int)r.Attribute("compIdx"), compCnt = (int)r.Attribute("compCnt"), compDesc = (string)r.Attribute("compDesc") }).ToArray()
			});
		}
	}

	static DateTime Date(XElement _event, string _name)
	{
		return DateTime.Parse((string)_event.Attribute(_name), CultureInfo.InvariantCulture);
	}
}
