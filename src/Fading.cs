using System;
using UnityEngine;

/// <summary>
/// Screen fade value: 0 is clear, 1 is fully covered. Only the alpha is kept here; drawing it is
/// the renderer's part.
/// </summary>
public class Fading : MonoBehaviour
{
    public float alpha = 0f;
    public float fadeTime = 0.8f;

    int fadeDir = -1;

    /// <summary>
    /// direction 1 fades to covered, -1 back to clear; returns the seconds the fade takes.
    /// </summary>
    public float BeginFade(int direction)
    {
        fadeDir = direction;
        return fadeTime;
    }

    void Update()
    {
        alpha += fadeDir * Time.deltaTime / fadeTime;
        alpha = Math.Clamp(alpha, 0f, 1f);
    }
}
