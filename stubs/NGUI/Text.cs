// UI kit stand-in (plain stand-in): text. NGUIText (shared layout state and simple measurement:
// each visible character is fontSize/2 wide, a line is fontSize + spacingY high, lines wrap at the
// label width, "[...]" markup takes no room), UILabelBase (base of the client's UILabel and
// UILabelEx; its height follows its text), UIInput and UIInputEx (text fields that keep their value
// and caret; there is no keyboard).
using System;
using UnityEngine;

/// <summary>
/// Layout state set by UILabelBase.UpdateNGUIText, and the character placement that reads it.
/// </summary>
public static class NGUIText
{
    internal static int fontSize = 20;
    internal static int spacingY = 0;
    internal static float rectWidth = 1000000f;
    internal static bool encoding = true;
    public static bool encodingVikings = false;

    internal static float glyphWidth
    {
        get { return fontSize * 0.5f; }
    }

    internal static float lineHeight
    {
        get { return fontSize + spacingY; }
    }

    /// <summary>
    /// Left and right edge of every visible character, at the middle of its line, with the
    /// character's index (the right edge carries the next index). The origin is the top-left
    /// corner and y grows upwards.
    /// </summary>
    public static void PrintCharacterPositions(string text, BetterList<Vector3> verts, BetterList<int> indices)
    {
        Layout(text, verts, indices);
    }

    /// <summary>
    /// Index of the vertex nearest to pos.
    /// </summary>
    public static int GetClosestCharacter(BetterList<Vector3> verts, Vector2 pos)
    {
        int best = 0;
        float bestDist = float.MaxValue;
        for (int i = 0; i < verts.size; ++i)
        {
            float dx = verts[i].x - pos.x;
            float dy = verts[i].y - pos.y;
            float dist = dx * dx + dy * dy;
            if (dist < bestDist)
            {
                bestDist = dist;
                best = i;
            }
        }
        return best;
    }

    /// <summary>
    /// Width of the widest line and height of all lines of the text.
    /// </summary>
    internal static Vector2 CalculatePrintedSize(string text)
    {
        return Layout(text, null, null);
    }

    /// <summary>
    /// Left edge of the character at index (or of the end of the text), at the middle of its line.
    /// </summary>
    internal static Vector2 GetCharacterPosition(string text, int index)
    {
        BetterList<Vector3> verts = new BetterList<Vector3>();
        BetterList<int> indices = new BetterList<int>();
        Layout(text, verts, indices);
        Vector2 last = new Vector2(0f, -lineHeight * 0.5f);
        for (int i = 0; i < verts.size; ++i)
        {
            if (indices[i] == index) return verts[i];
            if (indices[i] < index) last = verts[i];
        }
        return last;
    }

    private static Vector2 Layout(string text, BetterList<Vector3> verts, BetterList<int> indices)
    {
        if (string.IsNullOrEmpty(text)) return Vector2.zero;
        float gw = glyphWidth;
        float lh = lineHeight;
        float x = 0f;
        float maxX = 0f;
        int lines = 1;
        for (int i = 0; i < text.Length; ++i)
        {
            char ch = text[i];
            if (ch == '\n')
            {
                ++lines;
                x = 0f;
                continue;
            }
            if (ch == '[' && (encoding || encodingVikings))
            {
                int close = text.IndexOf(']', i + 1);
                if (close != -1)
                {
                    i = close;
                    continue;
                }
            }
            if (x > 0f && x + gw > rectWidth)
            {
                ++lines;
                x = 0f;
            }
            if (verts != null)
            {
                float y = -(lines - 0.5f) * lh;
                verts.Add(new Vector3(x, y, 0f));
                indices.Add(i);
                verts.Add(new Vector3(x + gw, y, 0f));
                indices.Add(i + 1);
            }
            x += gw;
            if (x > maxX) maxX = x;
        }
        return new Vector2(maxX, lines * lh);
    }
}

/// <summary>
/// Text widget. Its height follows the text: the lines it takes at its width times lineHeight.
/// </summary>
public class UILabelBase : UIWidget
{
    public enum Effect
    {
        None,
        Shadow,
        Outline,
    }

    protected string mText = "";
    protected int mFontSize = 20;
    protected int mSpacingY = 0;
    protected bool mShouldBeProcessed = true;

    public FontStyle fontStyle = FontStyle.Normal;
    public Effect effectStyle = Effect.None;

    protected static BetterList<Vector3> mTempVerts = new BetterList<Vector3>();
    protected static BetterList<int> mTempIndices = new BetterList<int>();

    public string text
    {
        get { return mText; }
        set
        {
            mText = value ?? "";
            shouldBeProcessed = true;
            ProcessText();
        }
    }

    public int fontSize
    {
        get { return mFontSize; }
        set
        {
            mFontSize = value;
            shouldBeProcessed = true;
            ProcessText();
        }
    }

    public int spacingY
    {
        get { return mSpacingY; }
        set
        {
            mSpacingY = value;
            shouldBeProcessed = true;
            ProcessText();
        }
    }

    public override int width
    {
        get { return base.width; }
        set
        {
            base.width = value;
            shouldBeProcessed = true;
            ProcessText();
        }
    }

    public float lineHeight
    {
        get { return mFontSize + mSpacingY; }
    }

    protected bool shouldBeProcessed
    {
        get { return mShouldBeProcessed; }
        set { mShouldBeProcessed = value; }
    }

    public bool isValid
    {
        get { return true; }
    }

    /// <summary>
    /// The text as laid out; lines wrap at print time, so indices match the text.
    /// </summary>
    public string processedText
    {
        get
        {
            if (mShouldBeProcessed) ProcessText();
            return mText;
        }
    }

    /// <summary>
    /// Sets the height from the laid-out text.
    /// </summary>
    protected void ProcessText()
    {
        mShouldBeProcessed = false;
        UpdateNGUIText();
        Vector2 size = NGUIText.CalculatePrintedSize(mText);
        mHeight = Mathf.Max(Mathf.RoundToInt(size.y), Mathf.RoundToInt(lineHeight));
    }

    /// <summary>
    /// Copies this label's layout settings into NGUIText.
    /// </summary>
    public virtual void UpdateNGUIText(bool request = true)
    {
        NGUIText.fontSize = mFontSize;
        NGUIText.spacingY = mSpacingY;
        NGUIText.rectWidth = mWidth > 0 ? mWidth : 1000000f;
        NGUIText.encoding = true;
    }

    /// <summary>
    /// Moves positions printed from the top-left corner into the widget's local space.
    /// </summary>
    protected Vector2 ApplyOffset(BetterList<Vector3> verts, int start)
    {
        Vector2 po = pivotOffset;
        float fx = -po.x * mWidth;
        float fy = (1f - po.y) * mHeight;
        for (int i = start; i < verts.size; ++i)
        {
            Vector3 v = verts[i];
            verts[i] = new Vector3(v.x + fx, v.y + fy, v.z);
        }
        return new Vector2(fx, fy);
    }

    public int GetCharacterIndexAtPosition(Vector3 worldPos)
    {
        Vector3 local = cachedTransform.InverseTransformPoint(worldPos);
        return GetCharacterIndexAtPosition(new Vector2(local.x, local.y));
    }

    /// <summary>
    /// Index of the character nearest to the local position, -1 without text.
    /// </summary>
    public virtual int GetCharacterIndexAtPosition(Vector2 localPos)
    {
        string txt = processedText;
        if (string.IsNullOrEmpty(txt)) return -1;
        UpdateNGUIText();
        NGUIText.PrintCharacterPositions(txt, mTempVerts, mTempIndices);
        if (mTempVerts.size == 0) return -1;
        ApplyOffset(mTempVerts, 0);
        int idx = mTempIndices[NGUIText.GetClosestCharacter(mTempVerts, localPos)];
        mTempVerts.Clear();
        mTempIndices.Clear();
        return idx;
    }
}

/// <summary>
/// Text field: keeps its value (shown on its label) and the caret; selection is the focused field.
/// </summary>
public class UIInput : MonoBehaviour
{
    public static UIInput selection;

    public UILabelBase label;

    protected string mValue = "";
    protected int mCaret = 0;

    public string value
    {
        get { return mValue; }
        set
        {
            string next = value ?? "";
            bool changed = next != mValue;
            mValue = next;
            mCaret = mValue.Length;
            if (label != null) label.text = mValue;
            if (changed) OnValueChanged();
        }
    }

    protected virtual void OnValueChanged()
    {
    }

    /// <summary>
    /// Focus message: a selected field becomes the selection.
    /// </summary>
    protected virtual void OnSelect(bool isSelected)
    {
        if (isSelected) OnSelectEvent();
        else OnDeselectEvent();
    }

    protected void OnSelectEvent()
    {
        selection = this;
    }

    public void OnDeselectEvent(bool hideKeyboard = true)
    {
        if (selection == this) selection = null;
    }
}

/// <summary>
/// Text field of the client: Changed on each value change, text insertion at the caret, caret
/// position on the label.
/// </summary>
public class UIInputEx : UIInput
{
    public event EventHandler Changed;

    protected override void OnValueChanged()
    {
        if (Changed != null) Changed(this, EventArgs.Empty);
    }

    public void ShowKeyboard()
    {
        OnSelect(true);
    }

    /// <summary>
    /// Inserts the text at the caret, leaving the caret after it; select also focuses the field.
    /// </summary>
    public void Insert(string text, bool select)
    {
        int at = Mathf.Clamp(mCaret, 0, mValue.Length);
        value = mValue.Substring(0, at) + text + mValue.Substring(at);
        mCaret = at + text.Length;
        if (select) OnSelect(true);
    }

    public bool IsSelectionAtEnd()
    {
        return mCaret >= mValue.Length;
    }

    /// <summary>
    /// Caret position in the label's text space: x from the left edge, y downwards negative.
    /// </summary>
    public Vector2 GetSelectionPosition()
    {
        if (label == null) return Vector2.zero;
        label.UpdateNGUIText();
        return NGUIText.GetCharacterPosition(mValue, mCaret);
    }
}
