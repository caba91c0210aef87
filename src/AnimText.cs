/*
 * A Text that rolls a coin figure toward a target over half a second with DOTween, formatting each
 * rounded step with ToolMgr.GetCoinString.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class AnimText : Text
{
    private double shown;
    private Tween tween;

    // Rolls the shown number from its current value to the target
    public void SetTarget(double target)
    {
        // Killing a running roll makes the new one start where it stopped: halted at 40 on its way
        // to 100, a target of 200 rolls from 40 to 200.
        if (tween != null)
        {
            tween.Kill();
        }
        double from = shown;
        float p = 0;
        tween = DOTween.To(() => p, x =>
        {
            p = x;
            shown = from + (target - from) * x;
            text = ToolMgr.GetCoinString(System.Math.Round(shown));
        }, 1f, 0.5f);
    }

    public void SetString(string str)
    {
        text = str;
    }
}
