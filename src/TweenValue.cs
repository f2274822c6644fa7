/*
 * Declares a float-to-string formatter delegate and a percentage-driven tween value interface.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Number = System.Int64;
public delegate string ForMatNumber(float number);

internal interface ITweenValue
{
    void TweenValue(float percentage);
    bool ignoreTimeScale { get; }
    float duration { get; }
    bool ValidTarget();
}
