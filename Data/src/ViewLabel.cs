/*
 * Shows a building level label built from separate sprites. Init raises the digit renderers'
 * sorting order. SetLevel shows one digit sprite for the level. SetCanUpgrade sets the background
 * and an upgrade overlay, layered just under the digits.
 */
using UnityEngine;
using System.Collections.Generic;

public class ViewLabel : MonoBehaviour
{
    public Sprite RegularBackSprite;
    public Sprite CanUpgradeBackSprite;
    public List<Sprite> Digits = new List<Sprite>();

    public SpriteRenderer Background;
    public SpriteRenderer UpgradeBackground;
    public SpriteRenderer Digit11;
    public SpriteRenderer Digit21;
    public SpriteRenderer Digit22;

    public void Init(int level, bool canUpgrade)
    {
        Digit11.sortingOrder = 9001;
        Digit21.sortingOrder = 9001;
        Digit22.sortingOrder = 9001;

        SetLevel(level);
        SetCanUpgrade(canUpgrade);
    }

    public void SetLevel(int level)
    {
        Digit21.gameObject.SetActive(false);
        Digit22.gameObject.SetActive(false);
        Digit11.gameObject.SetActive(true);
        FillDigit(Digit11, level);
    }

    public void SetCanUpgrade(bool canUpgrade)
    {
        // With no background set, nothing is changed, not even the overlay.
        if (Background == null)
        {
            return;
        }
        Background.sprite = RegularBackSprite;
        Background.sortingOrder = 8999;

        UpgradeBackground.sprite = canUpgrade ? CanUpgradeBackSprite : null;
        UpgradeBackground.sortingOrder = 9000;
        // The overlay sits 35 units above the background on y, keeping its own x and z.
        UpgradeBackground.transform.localPosition = new Vector3(
            UpgradeBackground.transform.localPosition.x,
            Background.transform.localPosition.y + 35,
            UpgradeBackground.transform.localPosition.z);
    }

    private void FillDigit(SpriteRenderer sr, int digit)
    {
        // Levels 1 to 21 use Digits at their own index. Anything else, 0 and 22 included, shows
        // Digits[22], so the list needs 23 entries.
        sr.sprite = digit >= 1 && digit <= 21 ? Digits[digit] : Digits[22];
    }
}
