/*
 * Formatting helpers: coin amounts shortened with K, M, B and T suffixes, hh:mm:ss times and hex
 * colours, plus sprite setting and a coin flip.
 */
using System.Globalization;
using UnityEngine;
using UnityEngine.UI;

public static class ToolMgr
{
    private static readonly string[] units = { "", "K", "M", "B", "T" };

    public static string GetCoinString(double value)
    {
        int unit = 0;
        // Divides by 1000 per step up to T and no further, so 5e15 shows as 5000T.
        while (value >= 1000 && unit < units.Length - 1)
        {
            value /= 1000;
            unit++;
        }
        // Cut, not rounded, to two decimals: 1999 shows 1.99K, never 2K.
        value = System.Math.Floor(value * 100 + 0.0001) / 100;
        // The 0.## format drops trailing zeros: 1.50 shows 1.5 and 2.00 shows 2.
        return value.ToString("0.##", CultureInfo.InvariantCulture) + units[unit];
    }

    public static string GetCoinString(string prefix, double value)
    {
        return prefix + GetCoinString(value);
    }

    public static string AcCoin(int value)
    {
        return value.ToString();
    }

    public static string FormatTimeThree(float seconds)
    {
        int time = (int)seconds;
        // Hours are not capped and fractions are cut: 90000.7 seconds gives 25:00:00.
        return string.Format("{0:D2}:{1:D2}:{2:D2}", time / 3600, time % 3600 / 60, time % 60);
    }

    public static Color HexToColor(string hex)
    {
        // Reads digits like FF8800 as RRGGBB, giving red 1, green 136/255 and blue 0, with alpha
        // always 1; a leading # makes Convert throw a FormatException.
        int rgb = System.Convert.ToInt32(hex, 16);
        return new Color((rgb >> 16 & 255) / 255f, (rgb >> 8 & 255) / 255f, (rgb & 255) / 255f, 1f);
    }

    public static void SetSprite(Image image, string name, string atlas, bool nativeSize)
    {
        image.sprite = ObjectPool.GetSprite(atlas, name);
        if (nativeSize)
        {
            image.SetNativeSize();
        }
    }

    public static bool RangeTrueOrFalse()
    {
        // The int overload excludes its upper bound, so this yields 0 or 1 and returns true about
        // half the time.
        return Random.Range(0, 2) == 0;
    }
}
