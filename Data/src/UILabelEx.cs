using System;
using UnityEngine;

/// <summary>
///     Text label.
/// </summary>
[AddComponentMenu("NGUI/UI/NGUI LabelEx")]
[ExecuteInEditMode]
public class UILabelEx : UILabelBase {
    #region STORAGE

    [SerializeField, HideInInspector] private bool mEncodingVikings = false;

    #endregion
    #region PROPERTIES

    /// <summary>
    /// Use a simple encoding system that supports custom links and Vikings color.
    /// </summary>
    public bool SupportEncodingVikings {
        get { return mEncodingVikings; }
        set {
            if (mEncodingVikings != value) {
                mEncodingVikings = value;
                // Mark the text for reprocessing so the processed text is rebuilt with the new
                // markup mode.
                shouldBeProcessed = true;
            }
        }
    }

    #endregion
    #region METHODS

    //! Вернуть данные элемента в указанной позиции, как имя + данные
    public string GetElementAtPosition(Vector3 worldPos) {
        var idx = GetCharacterIndexAtPosition(worldPos);
        return GetElementAtCharacterIndex(idx);
    }

    //! Расширяем базовую функцию, так как в базовом варианте необходимо "попадать" в символ.
    //! Мы же обрабатываем нажатие в пределах текста
    public override int GetCharacterIndexAtPosition(Vector2 localPos) {
        if (!isValid) {
            return 0;
        }

        var txt = processedText;
        if (string.IsNullOrEmpty(txt)) {
            return 0;
        }

        UpdateNGUIText();
        NGUIText.PrintCharacterPositions(txt, mTempVerts, mTempIndices);

        if (mTempVerts.size <= 0) {
            return 0;
        }

        // Находим минимальную позицию Y
        ApplyOffset(mTempVerts, 0);

        var minY = Single.MaxValue;
        foreach (var p in mTempVerts) {
            minY = Mathf.Min(p.y, minY);
        }

        // Обрабатываем не только первую строчку, но и весь вышестоящий текст дивлоога
        int idx;
        // A click more than 0.7 line heights below the lowest glyph maps to the end of the text
        // instead of the nearest character.
        if (localPos.y < minY - 0.7 * this.lineHeight)
            idx = txt.Length;
        else {

            idx = NGUIText.GetClosestCharacter(mTempVerts, localPos);
            // The closest-character call returns a vertex index; the index list maps it back to a
            // character position.
            idx = mTempIndices[idx];
        }

        mTempVerts.Clear();
        mTempIndices.Clear();
        return idx;
    }

    //! Вернеть блок в диапазоне индексов
    public string GetElementAtCharacterIndex(int idx) {
        if (idx == -1 || idx >= mText.Length)
            return null;

        // Проверка начала блока
        var head = mText.LastIndexOf('[', idx);
        if (head == -1)
            return null;

        // The block counts only if the last '[' at or before idx opens "[mp=".
        var idx2 = mText.IndexOf("[mp=", head);
        if (head != idx2)
            return null;

        // Проверка конца блока
        var tail = mText.IndexOf(']', idx2);
        if (tail == -1)
            return null;

        // The text between '[' and the first ']' comes back, so "[mp=item7]Sword[/mp]" gives
        // "mp=item7".
        var idx3 = mText.IndexOf("[/mp]", idx2);
        if (idx3 == -1)
            return null;

        // Отделяем саму строку
        return mText.Substring(idx2 + 1, tail - idx2 - 1);
    }

    //! Обновление NGUIText
    public override void UpdateNGUIText(bool request = true) {
        // Set before the base update so its NGUIText setup uses this mode.
        NGUIText.encodingVikings = mEncodingVikings;

        base.UpdateNGUIText(request);
    }

    #endregion
}
