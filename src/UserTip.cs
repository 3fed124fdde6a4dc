/*
 * Shows tips loaded from the current language's XML, starting at a random point and moving to the
 * next one every ten seconds, wrapping at the end, for as long as the coroutine runs.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

internal class TipData
{
	public int index;

	public string tip;
}

public class UserTip : MonoBehaviour
{
    public UILabel tipLabel;

    private TypewriterEffect mEffect;

    private void OnEnable()
	{
		// Removal with a new Action works because delegates compare equal when their target and
		// method match.
		Singleton<EventManager>.Instance.OnFadeOutEnd += new Action(this.TipStart);
	}

	private void OnDisable()
	{
		Singleton<EventManager>.Instance.OnFadeOutEnd -= new Action(this.TipStart);
	}

	private void Start()
	{
		base.StartCoroutine(this.TipProcess());
	}

	private IEnumerator TipProcess()
	{
		string fileName = string.Format("Xml/{0}/Tip/TipData", BaseScene.LANGUAGE_TYPE);
		List<TipData> _datas = XmlParser.Read<TipData>(fileName, false, false);
		// The upper bound is exclusive, and the loop increments before showing, so the first tip
		// displayed is the one after the random index. For example, with 4 tips and 3 drawn, it
		// wraps to 0.
		int _rand = UnityEngine.Random.Range(0, _datas.Count);
		for (;;)
		{
			_rand++;
			if (_rand >= _datas.Count)
			{
				_rand = 0;
			}
			this.tipLabel.text = _datas[_rand].tip;
			yield return new WaitForSeconds(10f);
		}
	}

	private void TipStart()
	{
	}
}
