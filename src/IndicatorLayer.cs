/*
 * A plain layer that shows its GameObject on StartLayer and hides it on EndLayer; LoadingEnd just
 * closes it.
 */
using UnityEngine;

public class IndicatorLayer : BCLayer {

    #region Override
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
    #endregion
    #region Public Func
    public void LoadingEnd()
    {
        EndLayer();
    }
    #endregion
}
