/*
 * Shared helpers: two delegate types, two colours, and functions that format and read time in
 * seconds.
 */
using System;
using UnityEngine;

public static class SSTools
{
    public delegate void Callback();
    public delegate void CallbackArg(int value);

    public static Color darkgreen = new Color(0f, 0.5f, 0f);
    public static Color orange = new Color(1f, 0.5f, 0f);

    public static string FormatTime(int seconds)
    {
        seconds = Math.Max(seconds, 0);
        // Hours don't wrap, so 3725 gives 1:02:05; negative input shows 0:00:00.
        return string.Format("{0}:{1:00}:{2:00}", seconds / 3600, seconds / 60 % 60, seconds % 60);
    }

    // The clock in whole seconds (Unix time).
    public static int Seconds()
    {
        return (int)DateTimeOffset.UtcNow.ToUnixTimeSeconds();
    }
}
