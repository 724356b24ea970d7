/*
 * Stores arrays of strings or ints in PlayerPrefs as one newline-joined string under a key, and
 * reads them back by splitting on the same character. The getters with defaults return a filled
 * array when nothing usable is stored. The class also scales big integers by a fractional power
 * and formats them with a short suffix for each group of three digits.
 */
using System;
using System.Numerics;
using UnityEngine;
using UnityEngine.UI;

public class ToolUtils
{
    /// <summary>
    /// Indexed by digit groups: 1–3 digits use no suffix, 4–6 use "k", 7–9 use "m", and so on, one
    /// entry per three more digits.
    /// </summary>
    private static string[] specifiers = new string[]
    {
        "",
        "k",
        "m",
        "g",
        "b",
        "t",
        "aa",
        "ab",
        "ac",
        "ad",
    };

    /// <summary>
    /// Keeps the key but stores an empty string. The int readers treat that as unset, while the
    /// string reader returns an array with one empty element.
    /// </summary>
    public static void ClearArray(string key)
    {
        PlayerPrefs.SetString(key, "");
    }

    private static bool SetStringArray(string key, char separator, params string[] stringArray)
    {
        // An empty array returns false and leaves whatever is already stored under the key
        // unchanged.
        if (stringArray.Length == 0) { return false; }
        try
        {
            PlayerPrefs.SetString(key, string.Join(separator.ToString(), stringArray));
        }
        catch (Exception e)
        {
            Debug.Log(e);
            return false;
        }
        return true;
    }

    public static bool SetStringArray(string key, params string[] stringArray)
    {
        // Elements are joined with '\n', so a string that itself contains a newline comes back as
        // more than one element.
        if (!SetStringArray(key, '\n', stringArray)) { return false; }
        return true;
    }

    private static string[] GetStringArray(string key, char separator)
    {
        if (PlayerPrefs.HasKey(key))
        {
            string stringValue = PlayerPrefs.GetString(key);
            return stringValue.Split(separator);
        }
        return new string[0];
    }

    public static string[] GetStringArray(string key)
    {
        return GetStringArray(key, '\n');
    }

    /// <summary>
    /// A stored value wins even if its length differs from defaultSize; a defaultSize of 0 gives an
    /// empty array.
    /// </summary>
    private static string[] GetStringArray(string key, char separator, string defaultValue, int defaultSize)
    {
        if (PlayerPrefs.HasKey(key))
        {
            string stringValue = PlayerPrefs.GetString(key);
            string[] stringArray = stringValue.Split(separator);
            return stringArray;
        }
        else
        {
            string[] stringArray = new string[defaultSize];
            for (int i = 0; i < defaultSize; i++)
            {
                stringArray[i] = defaultValue;
            }
            return stringArray;
        }
    }

    public static string[] GetStringArray(string key, string defaultValue, int defaultSize)
    {
        return GetStringArray(key, '\n', defaultValue, defaultSize);
    }

    private static bool SetIntArray(string key, char separator, params int[] intArray)
    {
        if (intArray.Length == 0) { return false; }
        try
        {
            PlayerPrefs.SetString(key, string.Join(separator.ToString(), intArray));
        }
        catch (Exception e)
        {
            Debug.Log(e);
            return false;
        }
        return true;
    }

    public static bool SetIntArray(string key, params int[] intArray)
    {
        if (!SetIntArray(key, '\n', intArray)) { return false; }
        return true;
    }

    /// <summary>
    /// A key cleared by ClearArray holds "", no number, so it reads as never written.
    /// </summary>
    private static int[] GetIntArray(string key, char separator)
    {
        if (PlayerPrefs.HasKey(key) && PlayerPrefs.GetString(key) != "")
        {
            string stringValue = PlayerPrefs.GetString(key);
            string[] sArray = stringValue.Split(separator);
            int[] iArray = new int[sArray.Length];
            for (int i = sArray.Length - 1; i >= 0; i--)
            {
                // int.Parse throws on any element that is not a number, and nothing here catches
                // that.
                iArray[i] = int.Parse(sArray[i]);
            }
            return iArray;
        }
        return new int[0];
    }

    public static int[] GetIntArray(string key)
    {
        return GetIntArray(key, '\n');
    }

    /// <summary>
    /// A stored array always wins over the defaults, even if its length differs from defaultSize;
    /// a key cleared by ClearArray gives the defaults.
    /// </summary>
    private static int[] GetIntArray(string key, char separator, int defaultValue, int defaultSize)
    {
        if (PlayerPrefs.HasKey(key) && PlayerPrefs.GetString(key) != "")
        {
            string stringValue = PlayerPrefs.GetString(key);
            string[] sArray = stringValue.Split(separator);
            int[] iArray = new int[sArray.Length];
            for (int i = sArray.Length - 1; i >= 0; i--)
            {
                iArray[i] = int.Parse(sArray[i]);
            }
            return iArray;
        }
        else
        {
            int[] iArray = new int[defaultSize];

            for (int i = 0; i < defaultSize; i++)
            {
                iArray[i] = defaultValue;
            }
            return iArray;
        }
    }

    public static int[] GetIntArray(string key, int defaultValue, int defaultSize)
    {
        return GetIntArray(key, '\n', defaultValue, defaultSize);
    }

    /// <summary>
    /// Computes multiplyNum × (n / m)^exponent in whole numbers, where m = 10^pointTotal and n is
    /// value × m truncated plus one. For example, value 1.5, pointTotal 2, exponent 3 and
    /// multiplyNum 1000 give m = 100 and n = 151, so the result is 1000 × 151³ / 100³ = 3442, with
    /// the remainder dropped.
    /// </summary>
    public static BigInteger Pow(double value, int exponent, int pointTotal, BigInteger multiplyNum)
    {
        int m = (int)Math.Pow(10, pointTotal);
        int n = (int)(value * m) + 1;
        return BigInteger.Divide(BigInteger.Multiply(multiplyNum, BigInteger.Pow(new BigInteger(n), exponent)),
            BigInteger.Pow(new BigInteger(m), exponent));
    }

    public static string formatBigIntger(BigInteger value)
    {
        // Splits the grouped number at ',' and keeps the first group plus the first two digits of
        // the next one, truncating rather than rounding. For example, 1234567 becomes "1,234,567",
        // then "1.23", and with 7 digits (7 − 1) / 3 = 2 selects "m", giving "1.23m". 12345 gives
        // "12.34k", and 999 stays "999".
        var str = value.ToString("N0").Split(',');
        var valueFront = str[0];
        if (str.Length > 1)
        {
            valueFront = valueFront + "." + str[1].Substring(0, 0 + 2);
        }

        return valueFront + specifiers[(int) ((value.ToString().Length - 1) / 3)];
    }
}
