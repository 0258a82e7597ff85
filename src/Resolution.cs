/*
 * Scales the UI down for screens narrower than a 720x1280 portrait, keeping 1 otherwise, and
 * zeroes DataManager's sprite offsets.
 */
using System;
using UnityEngine;

/// <summary>
/// 屏幕适配：以 720x1280 为基准
/// </summary>
public class Resolution
{
    public static Resolution resolution = new Resolution();

    public void setScale()
    {
        float fBase = 720f / 1280f;
        float fNow = (float)Screen.width / (float)Screen.height;
        // For 1080x2400: 0.45 / 0.5625 gives 0.8.
        DataManager.NowScale = fNow < fBase ? fNow / fBase : 1f;
        DataManager.baseScale = 1f;
        DataManager.fSpriteXResolution = 0f;
        DataManager.fSpriteXResolution_X = 0f;
        DataManager.fSpriteYResolution_Y = 0f;
    }
}
