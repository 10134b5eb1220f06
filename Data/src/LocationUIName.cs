/*
 * Builds the name tag for a map location: a colored label with the alliance tag, a VIP icon, and
 * an alliance emblem made of a symbol texture over a background texture. Init fills the label,
 * then InitVip and InitAlly set which icons are active. InitPositions lays out the label, icons
 * and background from those active flags and the widths, so it has to run last. Emblem textures
 * come from Bundles.Textures, and their paths are kept so each texture is unloaded when it is
 * replaced, cleared or the tag is destroyed.
 */
using Data;
using UnityEngine;

/// <summary> Location Name Tag </summary>
public class LocationUIName : MonoBehaviour
{
    /// <summary> Image of alliance background </summary>
    public UITexture AllyBack;

    /// <summary> Image of alliance avatar </summary>
    public UITexture AllyDecor;

    /// <summary> Name label </summary>
    public UILabel Label;

    /// <summary> Name background </summary>
    public UISprite Background;

    /// <summary> VIP icon </summary>
    public UISprite VipIcon;

    /// <summary> Alliance name color </summary>
    public string AllyColor = "EABA12";

    /// <summary> Nickname color </summary>
    public string NameColor = "FCE49D";

    private Transform _transform;
    private Transform cachedTransform
    {
        get
        {
            if (_transform == null)
            {
                _transform = transform;
            }
            return _transform;
        }
    }

    /// <summary>
    /// Asset paths of the emblem textures loaded or on their way, kept so they can be unloaded when
    /// they change or the tag is destroyed.
    /// </summary>
    private string lastAllyBackPath;
    private string lastAllyDecorPath;
    private static Camera _camera;

    private void OnDestroy()
    {
        // While the game is closing, the textures are not unloaded.
        if (Game.ClosingGame)
            return;
        Clear();
    }

    private void Clear()
    {
        ClearAlly();
        ClearVip();
    }

    private void ClearAlly()
    {
        AllyBack.mainTexture = null;
        AllyDecor.mainTexture = null;
        // Unloads only when a path was recorded; the paths are reset afterwards, so a second call
        // unloads nothing.
        if (!string.IsNullOrEmpty(lastAllyBackPath))
            Bundles.Textures.UnloadAsset(lastAllyBackPath, true);
        lastAllyBackPath = null;
        if (!string.IsNullOrEmpty(lastAllyDecorPath))
            Bundles.Textures.UnloadAsset(lastAllyDecorPath, true);
        lastAllyDecorPath = null;
        AllyBack.gameObject.SetActive(false);
        AllyDecor.gameObject.SetActive(false);
    }

    private void ClearVip()
    {
        VipIcon.gameObject.SetActive(false);
    }

    /// <summary> Nam and alliance initialization </summary>
    public void Init(UserData user, AllianceData ally)
    {
        if (user == null)
        {
            // With no user, only the label is emptied; the VIP icon, the emblem and the layout
            // keep their earlier state.
            Label.text = string.Empty;
            return;
        }

        string name = string.Format("[{0}]{1}[-]", NameColor, user.Name);
        // With the default colors, user Bob and tag ABC, the text is "[EABA12][ABC][-]
        // [FCE49D]Bob[-]". An alliance id of 0 counts as no alliance.
        Label.text = (ally != null && ally.Id != 0) ? string.Format("[{0}][{1}][-] {2}", AllyColor, ally.Tag, name) : name;

        // VIP
        InitVip(user, ally);

        // Alliance emblem
        InitAlly(ally);

        // Element location
        InitPositions();
    }

    private void InitVip(UserData user, AllianceData ally)
    {
        int vip = user.VipLevel;
        VipIcon.gameObject.SetActive(vip != 0);
        if (vip != 0)
        {
            // VIP level 3 selects the sprite "vip3".
            VipIcon.spriteName = "vip" + vip;
        }
    }

    private void InitAlly(AllianceData ally)
    {
        if (ally == null || ally.Id == 0)
        {
            ClearAlly();
            AllyBack.gameObject.SetActive(false);
            AllyDecor.gameObject.SetActive(false);
            return;
        }

        // Gerb must split into exactly four fields; any other count clears and hides the emblem.
        string[] gerb = ally.Gerb.Split(';');
        if (gerb.Length != 4)
        {
            ClearAlly();
            AllyBack.gameObject.SetActive(false);
            AllyDecor.gameObject.SetActive(false);
            return;
        }

        AllyBack.gameObject.SetActive(true);
        AllyDecor.gameObject.SetActive(true);
        string symbol = gerb[0];
        string symbolColor = gerb[1];
        string backColor = gerb[2];
        string backShape = gerb[3];
        // If any field is empty, the method returns with both images active and whatever textures
        // they already held.
        if (symbol.Length == 0 || symbolColor.Length == 0 || backColor.Length == 0 || backShape.Length == 0)
            return;
        //elements
        int key = int.Parse(symbol) + 1;
        if (Core.Game.Dictionary.AllianceCrestsIcons.ContainsKey(key))
        {
            string allyDecorPath = Core.Game.Dictionary.AllianceCrestsIcons[key].AssetId;
            // The same path as before keeps the texture already shown and skips reloading.
            if (allyDecorPath != lastAllyDecorPath)
            {
                AllyDecor.mainTexture = null;
                if (!string.IsNullOrEmpty(lastAllyDecorPath))
                    Bundles.Textures.UnloadAsset(lastAllyDecorPath, true);
                SetImageDecor(AllyDecor, allyDecorPath);
            }
        }
        else
        {
            AllyDecor.mainTexture = null;
            AllyDecor.gameObject.SetActive(false);
        }

        //background
        key = int.Parse(backColor) + 1;
        if (Core.Game.Dictionary.AllianceCrestsIcons.ContainsKey(key))
        {
            var allyBackColor = Core.Game.Dictionary.AllianceCrestsColors[key];
            // The background texture is chosen by two keys: the color entry from the third field
            // and a form from the second.
            int form = int.Parse(symbolColor) + 1;
            if (allyBackColor.Forms.ContainsKey(form))
            {
                string allyBackPath = allyBackColor.Forms[form].AssetId;
                if (allyBackPath != lastAllyBackPath)
                {
                    AllyBack.mainTexture = null;
                    if (!string.IsNullOrEmpty(lastAllyBackPath))
                        Bundles.Textures.UnloadAsset(lastAllyBackPath, true);
                    SetImageBack(AllyBack, allyBackPath);
                }
            }
            else
            {
                AllyBack.mainTexture = null;
                AllyBack.gameObject.SetActive(false);
            }
        }
        else
        {
            AllyBack.mainTexture = null;
            AllyBack.gameObject.SetActive(false);
        }
    }

    private void InitPositions()
    {
        // The background is the label width plus 60, plus 37 more with a VIP icon: a 100-wide
        // label with VIP gives a 197-wide background.
        int width = Label.width + 60;

        bool isVip = VipIcon.gameObject.activeSelf;
        bool isAlly = AllyDecor.gameObject.activeSelf;

        Vector3 position = Label.transform.localPosition;

        if (isVip)
        {
            position.x = -18f;

            width += 37;

            Vector3 poss = VipIcon.transform.localPosition;
            // Integer division: a label width of 100 and an icon width of 31 give -13 + 65 = 52.
            poss.x = -13 + (Label.width + VipIcon.width) / 2;
            VipIcon.transform.localPosition = poss;
        }
        else
        {
            position.x = 0f;
        }
        Label.transform.localPosition = position;

        Background.width = width;

        Vector3 back = Background.transform.localPosition;

        if (isAlly)
        {
            back.x = 18.5f;

            Vector3 poss = AllyDecor.transform.localPosition;
            if (isVip)
            {
                // A label width of 100 and a decor width of 40 put the emblem at -70 with VIP and
                // at 18 - 70 = -52 without.
                poss.x = -(Label.width + AllyDecor.width) / 2f;
            }
            else
            {
                poss.x = 18f - (Label.width + AllyDecor.width) / 2f;
            }
            AllyDecor.transform.localPosition = poss;
            // Background and symbol share one position, so the symbol sits over its background.
            AllyBack.transform.localPosition = poss;
        }
        else
        {
            back.x = 0f;
        }
        Background.transform.localPosition = back;
    }

    /// <summary>
    /// The path is recorded as the load starts, so a later Init or Clear unloads the asset still on
    /// its way. A texture that arrives after the tag was destroyed (Unity's == null is true for
    /// destroyed objects) or its path replaced is not shown: that Clear or Init let its asset go.
    /// </summary>
    private void SetImageDecor(UITexture texture, string iconURL)
    {
        lastAllyDecorPath = iconURL;
        Bundles.Textures.Load(new LoadWaiter<Texture2D>
        {
            sender = this,
            Callback = (tx) =>
            {
                if (this == null || iconURL != lastAllyDecorPath)
                {
                    return;
                }

                texture.mainTexture = tx;
            }
        }, iconURL);
    }

    private void SetImageBack(UITexture texture, string iconURL)
    {
        lastAllyBackPath = iconURL;
        Bundles.Textures.Load(new LoadWaiter<Texture2D>
        {
            sender = this,
            Callback = (tx) =>
            {
                if (this == null || iconURL != lastAllyBackPath)
                {
                    return;
                }

                texture.mainTexture = tx;
            }
        }, iconURL);
    }

    public void UpdatePosition(Vector3 screenPosition)
    {
        if (!_camera)
        {
            _camera = UICamera.list[0].GetComponent<Camera>();
        }

        Vector3 movedPosition = LocationUIController.Panel.worldToLocal.MultiplyPoint3x4(_camera.ScreenToWorldPoint(screenPosition));
        cachedTransform.localPosition = movedPosition;
    }
}
