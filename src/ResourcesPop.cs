/*
 * Prompt shown when bundles are not downloaded. Accepting pushes BundleScene and records the name
 * given earlier through SceneName as the scene to go to afterward.
 */
using UnityEngine;

public class ResourcesPop : BCLayer
{
    string mName;

    public override void StartLayer()
    {
        base.StartLayer();

        gameObject.SetActive(true);
    }

    public override void EndLayer()
    {
        base.EndLayer();

        gameObject.SetActive(false);
    }
    public void SceneName(string name)
    {
        mName = name;
    }
    /// <summary>
    /// SceneName should be called first; otherwise mName is null here.
    /// </summary>
    public void OnClick()
    {
        BCSceneManager.Instance.Action(BCSceneManager.ACTION.ACTION_PUSH, "BundleScene");
        BaseScene.Instance.replaceAfterScene = mName;
        EndLayer();
        Singleton<AudioManager>.Instance.PlaySFX("button");
    }
    public void OnClose()
    {
        EndLayer();
        Singleton<AudioManager>.Instance.PlaySFX("button");
    }
}
