// Stand-in for the maker's coupon service (CouponManager, CouponID, CouponServerData): codes are looked up in <GameServer.Folder>/coupons.xml, each paid once per coupon user (remembered in coupons_used.txt beside the prefs); answers come on the next frame.
using System;
using System.Collections;
using System.IO;
using System.Linq;
using System.Xml;
using System.Xml.Linq;
using UnityEngine;

public class CouponServerData
{
	public class Reward
	{
		public int compIdx;
		public int compCnt;
	}
}

public class CouponManager : SA.Common.Pattern.Singleton<CouponManager>
{
	public event Action<CouponServerData.Reward[]> OnReward;
	public event Action<string, string> OnFailed;

	public void CouponCheck(string code)
	{
		StartCoroutine(Check(code == null ? "" : code.Trim()));
	}

	IEnumerator Check(string _code)
	{
		yield return null;
		XElement coupon = null;
		try
		{
			coupon = XDocument.Load(Path.Combine(GameServer.Folder, "coupons.xml")).Root.Elements("coupon")
				.FirstOrDefault(c => _code.Length > 0 && string.Equals((string)c.Attribute("code"), _code, StringComparison.OrdinalIgnoreCase));
		}
		catch (Exception e) when (e is IOException || e is XmlException || e is UnauthorizedAccessException)
		{
			if (OnFailed != null) OnFailed("NE", e.Message);
			yield break;
		}
		if (coupon == null || !CouponID.Once("coupons_used.txt", _code.ToUpperInvariant()))
		{
			if (OnFailed != null) OnFailed("IC", "Invalid coupon code");
		}
		else if (OnReward != null)
			OnReward(coupon.Elements("reward").Select(r => new CouponServerData.Reward { compIdx = (int)r.Attribute("compIdx"), compCnt = (int)r.Attribute("compCnt") }).ToArray());
	}
}

// The player's coupon id: made once and kept in the prefs folder.
public class CouponID : MonoBehaviour
{
	public string UserID { get { return Id(); } }

	internal static string Id()
	{
		string path = Path.Combine(Application.persistentDataPath, "coupon_id.txt");
		string id = File.Exists(path) ? File.ReadAllText(path).Trim() : "";
		if (id.Length == 0)
		{
			id = Guid.NewGuid().ToString("N");
			Directory.CreateDirectory(Application.persistentDataPath);
			File.WriteAllText(path, id);
		}
		return id;
	}

	/// <summary>Records in that file beside the prefs that this user got _what: false when it was recorded before.</summary>
	internal static bool Once(string _file, string _what)
	{
		string path = Path.Combine(Application.persistentDataPath, _file), key = Id() + " " + _what;
		if (File.Exists(path) && File.ReadAllLines(path).Contains(key)) return false;
		File.AppendAllLines(path, new[] { key });
		return true;
	}
}
