/*
 * Loads stats entries from a language-specific XML file into a dictionary by key. SendStats looks
 * up an entry and passes its adbrixName to Day7OfferwallAds according to the entry's type:
 * retention for Item, first-time experience for Story, and a purchase for Inapp. Nothing is sent
 * for an unknown key, an empty name, or an Inapp entry without a product.
 */
using System.Collections.Generic;

public class StatsInfoManager : Singleton<StatsInfoManager>
{
	private class StatsData
	{
		public string key;

		public string code;

		public string adbrixName;

		public int type;
	}

	/// <summary>
	/// Numbering starts at 1 to match the type numbers read from XML into StatsData.type.
	/// </summary>
	private enum StatsType
	{
		Item = 1,
		Story,
		Inapp
	}

	private Dictionary<string, StatsInfoManager.StatsData> statsDatas = new Dictionary<string, StatsInfoManager.StatsData>();

	private void Start()
	{
		string path = string.Format("Xml/{0}/Stats/StatsData", BaseScene.LANGUAGE_TYPE);
		List<StatsInfoManager.StatsData> list = XmlParser.Read<StatsInfoManager.StatsData>(path, false, false);
		for (int i = 0; i < list.Count; i++)
		{
			// Dictionary.Add throws on a repeated key, so each key in the XML must be unique.
			// SendStats only finds entries after Start has filled this table.
			this.statsDatas.Add(list[i].key, list[i]);
		}
	}

	public void SendStats(string _key, int _cost = 0, Day7InappManager.Product _product = null)
	{
		if (!this.statsDatas.ContainsKey(_key))
		{
			return;
		}
		StatsInfoManager.StatsData statsData = this.statsDatas[_key];
		if (!string.IsNullOrEmpty(statsData.adbrixName))
		{
			// The int type is cast straight to the enum, so a value other than 1, 2 or 3 matches
			// no case and sends nothing.
			switch ((StatsInfoManager.StatsType)statsData.type)
			{
			case StatsInfoManager.StatsType.Item:
				Day7OfferwallAds.Instance.SendRetention(statsData.adbrixName);
				break;
			case StatsInfoManager.StatsType.Story:
				Day7OfferwallAds.Instance.SendFirstTimeExperience(statsData.adbrixName);
				break;
			case StatsInfoManager.StatsType.Inapp:
				if (_product == null)
				{
					return;
				}
				// The purchase is reported with the product's id and its cost converted to double.
				Day7OfferwallAds.Instance.SendBuy(null, _product.product_id, _product.product_id, (double)_product.product_cost);
				break;
			}
		}
	}
}
