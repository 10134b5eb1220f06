using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.IO.Compression;
using System.Text;
using System.Text.RegularExpressions;
using EZData;
using UnityEngine;

/// <summary>
/// Shared helpers: number and time texts, delayed calls, widget pivots, hashing and unzipping.
/// Delayed calls run as coroutines of Core; a call with a key can be stopped by that key, and a
/// new call with the same key replaces the pending one.
/// </summary>
public static class Helper
{
    private static readonly Dictionary<string, IEnumerator> _waits = new Dictionary<string, IEnumerator>();

    #region Numbers and texts

    /// <summary>
    /// Groups thousands with separator and shows digitsAfterPoint decimals after a point, e.g.
    /// 1234567.5 with 1 and "," gives "1,234,567.5".
    /// </summary>
    public static string FormatNumberWithSeparator(double value, int digitsAfterPoint = 0, string separator = ",")
    {
        var format = (NumberFormatInfo)CultureInfo.InvariantCulture.NumberFormat.Clone();
        format.NumberGroupSeparator = separator;
        format.NumberDecimalSeparator = ".";
        return value.ToString("N" + Math.Max(0, digitsAfterPoint), format);
    }

    /// <summary>
    /// The same text for an int, callable as value.FormatNumberWithSeparator().
    /// </summary>
    public static string FormatNumberWithSeparator(this int value, int digitsAfterPoint = 0, string separator = ",")
    {
        return FormatNumberWithSeparator((double)value, digitsAfterPoint, separator);
    }

    /// <summary>
    /// An award amount (resources, gold, points), e.g. 12500 gives "12,500".
    /// </summary>
    public static string FormatAwardValueWithSeparator(double value)
    {
        return FormatNumberWithSeparator(value, 0, ",");
    }

    /// <summary>
    /// A count of awarded things (items, materials, units), e.g. 5 gives "x5".
    /// </summary>
    public static string FormatAwardCountWithSeparator(double value)
    {
        return "x" + FormatNumberWithSeparator(value, 0, ",");
    }

    /// <summary>
    /// Short text of a count: below 100,000 the whole number with separators, then thousands (K)
    /// and millions (M) with at most one decimal, e.g. 250000 gives "250K" and 1540000 "1.5M".
    /// </summary>
    public static string ConvertIntNumberToString(long value)
    {
        var abs = Math.Abs(value);
        if (abs < 100000)
        {
            return FormatNumberWithSeparator(value, 0, ",");
        }
        if (abs < 1000000)
        {
            return (Math.Truncate(value / 100.0) / 10).ToString("0.#", CultureInfo.InvariantCulture) + "K";
        }
        return (Math.Truncate(value / 100000.0) / 10).ToString("0.#", CultureInfo.InvariantCulture) + "M";
    }

    /// <summary>
    /// Remaining time as its two largest units with the localized unit names, e.g. 93784 seconds
    /// gives "1d 2h" (units from Language.Common.Timer_*). A negative time counts as 0.
    /// </summary>
    public static string SecondsToString(double seconds, string separator = " ")
    {
        var total = (long)Math.Ceiling(Math.Max(0, seconds));
        var units = new[] { 7 * 24 * 3600L, 24 * 3600L, 3600L, 60L, 1L };
        var names = new[]
        {
            Language.Common.Timer_Week,
            Language.Common.Timer_Day,
            Language.Common.Timer_Hour,
            Language.Common.Timer_Minute,
            Language.Common.Timer_Second
        };
        var parts = new List<string>();
        for (var i = 0; i < units.Length && parts.Count < 2; i++)
        {
            var count = total / units[i];
            total %= units[i];
            // Leading zero units are skipped; once the first unit is shown the next one follows.
            if (count == 0 && parts.Count == 0)
            {
                continue;
            }
            parts.Add(count + names[i]);
        }
        if (parts.Count == 0)
        {
            parts.Add("0" + Language.Common.Timer_Second);
        }
        return string.Join(separator, parts.ToArray());
    }

    public static string stripMultipleSpaces(string text)
    {
        return Regex.Replace(text, " {2,}", " ");
    }

    /// <summary>
    /// Localized texts write a line break as the two characters "\n"; labels need a real one.
    /// </summary>
    public static string LocalizedToNGUIString(string text)
    {
        return text == null ? null : text.Replace("\\n", "\n");
    }

    /// <summary>
    /// The number of decimals (0 to 2) needed to show value, e.g. 5 gives 0, 2.5 gives 1, 0.25 gives 2.
    /// </summary>
    public static int GetDecimal(double value)
    {
        var abs = Math.Abs(value);
        for (var digits = 0; digits < 2; digits++)
        {
            var scaled = abs * Math.Pow(10, digits);
            if (Math.Abs(scaled - Math.Round(scaled)) < 0.0001)
            {
                return digits;
            }
        }
        return 2;
    }

    /// <summary>
    /// Name of an equipment slot: 1 helmet, 2 armor, 3 boots, 4 weapon, 5 and 6 the two
    /// decorations; any other id is named as armor.
    /// </summary>
    public static string GetLocalizedProtectionType(int slotId)
    {
        var texts = Language.Information_AboutOtherPlayers_Dialog;
        switch (slotId)
        {
            case 1:
                return texts.Slot_Helmet;
            case 3:
                return texts.Slot_Boots;
            case 4:
                return texts.Slot_Weapon;
            case 5:
                return texts.Slot_Decoration1;
            case 6:
                return texts.Slot_Decoration2;
            default:
                return texts.Slot_Armor;
        }
    }

    /// <summary>
    /// Lowercase hex MD5 of the UTF-8 bytes of text.
    /// </summary>
    public static string MD5(string text)
    {
        using (var md5 = System.Security.Cryptography.MD5.Create())
        {
            var hash = md5.ComputeHash(Encoding.UTF8.GetBytes(text));
            var sb = new StringBuilder(hash.Length * 2);
            foreach (var b in hash)
            {
                sb.Append(b.ToString("x2"));
            }
            return sb.ToString();
        }
    }

    /// <summary>
    /// The bytes of entry fileName in the zip archive zipBytes, or null when it has no such entry.
    /// </summary>
    public static byte[] GetZipFile(byte[] zipBytes, string fileName)
    {
        using (var archive = new ZipArchive(new MemoryStream(zipBytes), ZipArchiveMode.Read))
        {
            var entry = archive.GetEntry(fileName);
            if (entry == null)
            {
                return null;
            }
            using (var stream = entry.Open())
            using (var result = new MemoryStream())
            {
                stream.CopyTo(result);
                return result.ToArray();
            }
        }
    }

    #endregion

    #region Time

    public static DateTime UnixTimeToLocal(double unixSeconds)
    {
        return new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc).AddSeconds(unixSeconds).ToLocalTime();
    }

    #endregion

    #region Delayed calls

    /// <summary>
    /// Calls action after seconds. With a key, a pending call of the same key is replaced.
    /// </summary>
    public static void Wait(float seconds, Action action, string key = null)
    {
        Start(WaitCoroutine(seconds, action, key), key);
    }

    /// <summary>
    /// Calls action after frames frames. With a key, a pending call of the same key is replaced.
    /// </summary>
    public static void WaitFrame(int frames, Action action, string key = null)
    {
        Start(WaitFrameCoroutine(frames, action, key), key);
    }

    public static void Wait1Frame(Action action, string key = null)
    {
        WaitFrame(1, action, key);
    }

    /// <summary>
    /// Cancels the pending call of key, if any.
    /// </summary>
    public static void StopWait(string key)
    {
        IEnumerator routine;
        if (key == null || !_waits.TryGetValue(key, out routine))
        {
            return;
        }
        _waits.Remove(key);
        if (Core.Instance != null)
        {
            Core.Instance.StopCoroutine(routine);
        }
    }

    public static bool IsWaitCoroutine(string key)
    {
        return key != null && _waits.ContainsKey(key);
    }

    /// <summary>
    /// Runs a coroutine that yields other coroutines as one flat sequence: a nested IEnumerator is
    /// run to its end in place.
    /// </summary>
    public static IEnumerator EnumerateRecursively(IEnumerator routine)
    {
        while (routine.MoveNext())
        {
            var nested = routine.Current as IEnumerator;
            if (nested != null)
            {
                var inner = EnumerateRecursively(nested);
                while (inner.MoveNext())
                {
                    yield return inner.Current;
                }
            }
            else
            {
                yield return routine.Current;
            }
        }
    }

    private static void Start(IEnumerator routine, string key)
    {
        if (key != null)
        {
            StopWait(key);
            _waits[key] = routine;
        }
        Core.Instance.StartCoroutine(routine);
    }

    private static IEnumerator WaitCoroutine(float seconds, Action action, string key)
    {
        yield return new WaitForSeconds(seconds);
        Finish(action, key);
    }

    private static IEnumerator WaitFrameCoroutine(int frames, Action action, string key)
    {
        for (var i = 0; i < frames; i++)
        {
            yield return null;
        }
        Finish(action, key);
    }

    private static void Finish(Action action, string key)
    {
        if (key != null)
        {
            _waits.Remove(key);
        }
        if (action != null)
        {
            action();
        }
    }

    #endregion

    #region Objects and widgets

    /// <summary>
    /// Puts child under parent with no local offset, rotation or scale.
    /// </summary>
    public static void AttachToParent(Transform child, Transform parent)
    {
        child.parent = parent;
        child.localPosition = Vector3.zero;
        child.localRotation = Quaternion.identity;
        child.localScale = Vector3.one;
    }

    /// <summary>
    /// Plays every Animation on the object and its children from the start.
    /// </summary>
    public static void PlayAnimation(GameObject gameObject)
    {
        if (gameObject == null)
        {
            return;
        }
        foreach (var animation in gameObject.GetComponentsInChildren<Animation>())
        {
            animation.Play();
        }
    }

    public static bool IsLeftAnchor(UIWidget widget)
    {
        var pivot = widget.pivot;
        return pivot == UIWidget.Pivot.TopLeft || pivot == UIWidget.Pivot.Left || pivot == UIWidget.Pivot.BottomLeft;
    }

    public static bool IsRightAnchor(UIWidget widget)
    {
        var pivot = widget.pivot;
        return pivot == UIWidget.Pivot.TopRight || pivot == UIWidget.Pivot.Right || pivot == UIWidget.Pivot.BottomRight;
    }

    public static bool IsTopAnchor(UIWidget widget)
    {
        var pivot = widget.pivot;
        return pivot == UIWidget.Pivot.TopLeft || pivot == UIWidget.Pivot.Top || pivot == UIWidget.Pivot.TopRight;
    }

    public static bool IsBottomAnchor(UIWidget widget)
    {
        var pivot = widget.pivot;
        return pivot == UIWidget.Pivot.BottomLeft || pivot == UIWidget.Pivot.Bottom || pivot == UIWidget.Pivot.BottomRight;
    }

    /// <summary>
    /// Local position that puts the widget's top-left corner at (x, y), whatever its pivot. The z
    /// of the widget is kept.
    /// </summary>
    public static Vector3 GetWidgetPosition(float x, float y, UIWidget widget)
    {
        var offset = widget.pivotOffset;
        return new Vector3(x + offset.x * widget.width,
                           y - (1f - offset.y) * widget.height,
                           widget.transform.localPosition.z);
    }

    /// <summary>
    /// Moves from current toward target by the share t (0 to 1) of the way.
    /// </summary>
    public static float Lerp(float current, float target, float t)
    {
        return current + (target - current) * Mathf.Clamp01(t);
    }

    /// <summary>
    /// While the keyboard is shown: after a frame, scrolls the list to the item that holds input.
    /// </summary>
    public static IEnumerator KeyboardShowCoroutine(ListBox listBox, UIInputEx input)
    {
        yield return null;
        var items = listBox.GetChilds<DynamicControl>();
        for (var i = 0; i < items.Count; i++)
        {
            var instance = items[i].Instance;
            if (!instance)
            {
                continue;
            }
            for (var t = input.transform; t != null; t = t.parent)
            {
                if (t == instance.transform)
                {
                    listBox.ScrollToItem(i);
                    yield break;
                }
            }
        }
    }

    #endregion

    #region Users

    /// <summary>
    /// Loads the picture at url into property; callback, if given, gets the texture. Only the
    /// local machine (127.0.0.1) is ever contacted: any other address leaves the property as it is.
    /// </summary>
    public static void GetUserFBAvatar(string url, Property<Texture2D> property, Action<Texture2D> callback = null)
    {
        Uri uri;
        if (string.IsNullOrEmpty(url) || !Uri.TryCreate(url, UriKind.Absolute, out uri) || !uri.IsLoopback)
        {
            Core.LogVerbose("GetUserFBAvatar: not loaded: {0}", url);
            return;
        }
        Core.Instance.StartCoroutine(GetUserFBAvatarCoroutine(url, property, callback));
    }

    public static bool IsUserInAssault(int userId, List<AssaultPartyData> parties)
    {
        if (parties == null)
        {
            return false;
        }
        foreach (var party in parties)
        {
            if (party.User != null && party.User.Id == userId)
            {
                return true;
            }
        }
        return false;
    }

    private static IEnumerator GetUserFBAvatarCoroutine(string url, Property<Texture2D> property, Action<Texture2D> callback)
    {
        using (var www = new WWW(url))
        {
            yield return www;
            if (www.error != null)
            {
                Core.LogWarning("GetUserFBAvatar: {0}: {1}", url, www.error);
                yield break;
            }
            var texture = www.texture;
            property.SetValue(texture);
            if (callback != null)
            {
                callback(texture);
            }
        }
    }

    #endregion
}
