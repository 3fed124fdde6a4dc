/*
 * Shows the objects in objs one at a time by setting the current one's AnimatedAlpha to 1 and all
 * others to 0. It steps forward and, with isReverse, back again, one step every animDuration
 * seconds. The coroutine starts on enable and stops on disable, and FadeEndCheck is added to and
 * removed from the fade-out event at the same points.
 */
using System.Collections;
using UnityEngine;

public class GameObjAnim : MonoBehaviour
{
    private bool mIsFadeEnd;
    public float animDuration = 1f;

    public int loopCycle = 1;
    public float cycleTime = 5f;
    public bool isLoop = true;
    public bool isReverse = true;

    public GameObject[] objs;

    private void Start()
    {
        // OnEnable has already started it on the first activation; one runs at a time.
        StopCoroutine("Anim");
        StartCoroutine("Anim");
    }

    private void OnEnable()
    {
        Singleton<EventManager>.Instance.OnFadeOutEnd += FadeEndCheck;
        StartCoroutine("Anim");
    }

    private void OnDisable()
    {
        Singleton<EventManager>.Instance.OnFadeOutEnd -= FadeEndCheck;
        StopCoroutine("Anim");
    }

    private void FadeEndCheck()
    {
        mIsFadeEnd = true;
    }

    private IEnumerator Anim()
    {
        int _cycleCount = 0;

        while (isLoop)
        {
            // With loopCycle 1 the count reaches 2 after the second pass, and the next loop waits
            // cycleTime; the count only grows when isReverse is set.
            if (_cycleCount > loopCycle)
            {
                yield return new WaitForSeconds(cycleTime);
                _cycleCount = 0;
            }

            for (int i = 0; i < objs.Length; i++)
            {
                yield return new WaitForSeconds(animDuration);

                ObjDeactive(i);
            }

            if (isReverse)
            {
                // This starts at the last object again, so three objects show 0,1,2,2,1,0.
                for (int i = objs.Length - 1; i >= 0; i--)
                {
                    yield return new WaitForSeconds(animDuration);

                    ObjDeactive(i);
                }

                _cycleCount++;
            }
        }
    }

    public void ObjDeactive(int _index)
    {
        // AnimatedAlpha is added where missing, so any object in objs can take part.
        for (int i = 0; i < objs.Length; i++)
        {
            if (i.Equals(_index))
            {
                if (object.Equals(objs[i].GetComponent<AnimatedAlpha>(), null))
                {
                    objs[i].AddComponent<AnimatedAlpha>();
                }

                objs[i].GetComponent<AnimatedAlpha>().alpha = 1f;
            }
            else
            {
                if (object.Equals(objs[i].GetComponent<AnimatedAlpha>(), null))
                {
                    objs[i].AddComponent<AnimatedAlpha>();
                }

                objs[i].GetComponent<AnimatedAlpha>().alpha = 0f;
            }
        }
    }
}
