/*
 * Drives the blacksmith combination view, where four units of one material type and class become
 * one unit of the next class. Every visible value lives in a bindable Property<T> from the
 * Datachannels region, and methods change the view only by writing those properties and the NGUI
 * sprites and tweens cached in CreateControls. SetNewMaterial must run before a combine: it resets
 * the slots, picks the title state (error, not enough materials, or combine) and stores the result
 * type, class and count. CombineClick then either opens the material panel or calls
 * CraftCurrentMaterial, which shows the result, clears the slots and asks CraftManager to craft
 * it. A PlayerPrefs flag keeps the first-time info box hidden once it has been closed or a combine
 * has happened.
 */
using Braredex.Vikings.Server.API.Dictionary;
using EZData;
using System;
using UnityEngine;

public class CombinationBlock : DynamicControl
{
    /// <summary>
    /// Values written to TitleState, one per phase: info on creation, combine when four or more
    /// units are selected, error for Legendary input, result after crafting, and material error
    /// when fewer than four units are selected.
    /// </summary>
    private const int TITLE_INFO_STATE = 1;
    private const int TITLE_COMBINE_STATE = 2;
    private const int TITLE_ERROR_STATE = 3;
    private const int TITLE_RESULT_STATE = 4;
    private const int TITLE_MATERIAL_ERROR_STATE = 5;

    /// <summary>
    /// Number of identical units consumed per combine. It is the threshold in both SetNewMaterial
    /// and CombineClick, and it is also the "x4" shown as the input count.
    /// </summary>
    private const int COMBINE_MATERIAL_COUNT = 4;

    #region Datachannels
    /// <summary>
    /// Each channel pairs a private Property&lt;T&gt; with a getter that exposes it for binding and
    /// a plain wrapper that goes through GetValue and SetValue. Assigning the wrapper is what
    /// updates the bound view.
    /// </summary>
    private readonly Property<string> _privateCombineButtonTextProperty = new Property<string>();
    public Property<string> CombineButtonTextProperty
    {
        get { return _privateCombineButtonTextProperty; }
    }
    public string CombineButtonText
    {
        get
        {
            return CombineButtonTextProperty.GetValue();
        }
        set
        {
            CombineButtonTextProperty.SetValue(value);
        }
    }

    private readonly Property<string> _privateGetMaterialButtonTextProperty = new Property<string>();
    public Property<string> GetMaterialButtonTextProperty
    {
        get { return _privateGetMaterialButtonTextProperty; }
    }
    public string GetMaterialButtonText
    {
        get
        {
            return GetMaterialButtonTextProperty.GetValue();
        }
        set
        {
            GetMaterialButtonTextProperty.SetValue(value);
        }
    }

    /// <summary>
    /// Holds one of the TITLE_* constants above.
    /// </summary>
    private readonly Property<int> _privateTitleStateProperty = new Property<int>();
    public Property<int> TitleStateProperty
    {
        get { return _privateTitleStateProperty; }
    }
    public int TitleState
    {
        get
        {
            return TitleStateProperty.GetValue();
        }
        set
        {
            TitleStateProperty.SetValue(value);
        }
    }

    private readonly Property<string> _privateInfoTextProperty = new Property<string>();
    public Property<string> InfoTextProperty
    {
        get { return _privateInfoTextProperty; }
    }
    public string InfoText
    {
        get
        {
            return InfoTextProperty.GetValue();
        }
        set
        {
            InfoTextProperty.SetValue(value);
        }
    }

    private readonly Property<string> _privateErrorTextProperty = new Property<string>();
    public Property<string> ErrorTextProperty
    {
        get { return _privateErrorTextProperty; }
    }
    public string ErrorText
    {
        get
        {
            return ErrorTextProperty.GetValue();
        }
        set
        {
            ErrorTextProperty.SetValue(value);
        }
    }

    private readonly Property<string> _privateInputMaterialNameProperty = new Property<string>();
    /// <summary>
    /// Set by SetNewMaterial to the localized material name followed by its class label, wrapped in
    /// NGUI [RRGGBB] color tags.
    /// </summary>
    public Property<string> InputMaterialNameProperty
    {
        get { return _privateInputMaterialNameProperty; }
    }
    public string InputMaterialName
    {
        get
        {
            return InputMaterialNameProperty.GetValue();
        }
        set
        {
            InputMaterialNameProperty.SetValue(value);
        }
    }

    private readonly Property<string> _privateOutputMaterialNameProperty = new Property<string>();
    public Property<string> OutputMaterialNameProperty
    {
        get { return _privateOutputMaterialNameProperty; }
    }
    public string OutputMaterialName
    {
        get
        {
            return OutputMaterialNameProperty.GetValue();
        }
        set
        {
            OutputMaterialNameProperty.SetValue(value);
        }
    }

    private readonly Property<string> _privateInputMaterialCountTextProperty = new Property<string>();
    public Property<string> InputMaterialCountTextProperty
    {
        get { return _privateInputMaterialCountTextProperty; }
    }
    public string InputMaterialCountText
    {
        get
        {
            return InputMaterialCountTextProperty.GetValue();
        }
        set
        {
            InputMaterialCountTextProperty.SetValue(value);
        }
    }

    private readonly Property<string> _privateOutputMaterialCountTextProperty = new Property<string>();
    public Property<string> OutputMaterialCountTextProperty
    {
        get { return _privateOutputMaterialCountTextProperty; }
    }
    public string OutputMaterialCountText
    {
        get
        {
            return OutputMaterialCountTextProperty.GetValue();
        }
        set
        {
            OutputMaterialCountTextProperty.SetValue(value);
        }
    }

    private readonly Property<bool> _privateGetMaterialEnabledProperty = new Property<bool>();
    public Property<bool> GetMaterialEnabledProperty
    {
        get { return _privateGetMaterialEnabledProperty; }
    }
    public bool GetMaterialEnabled
    {
        get
        {
            return GetMaterialEnabledProperty.GetValue();
        }
        set
        {
            GetMaterialEnabledProperty.SetValue(value);
        }
    }

    /// <summary>
    /// False until SetNewMaterial runs. It is cleared again for Legendary input and at the start of
    /// CraftCurrentMaterial.
    /// </summary>
    private readonly Property<bool> _privateCombineEnabledProperty = new Property<bool>();
    public Property<bool> CombineEnabledProperty
    {
        get { return _privateCombineEnabledProperty; }
    }
    public bool CombineEnabled
    {
        get
        {
            return CombineEnabledProperty.GetValue();
        }
        set
        {
            CombineEnabledProperty.SetValue(value);
        }
    }

    private readonly Property<string> _privateResultMaterialNameProperty = new Property<string>();
    public Property<string> ResultMaterialNameProperty
    {
        get { return _privateResultMaterialNameProperty; }
    }
    public string ResultMaterialName
    {
        get
        {
            return ResultMaterialNameProperty.GetValue();
        }
        set
        {
            ResultMaterialNameProperty.SetValue(value);
        }
    }

    /// <summary>
    /// Colored name and class of the crafted result, filled only by CraftCurrentMaterial and
    /// emptied by SetNewMaterial.
    /// </summary>
    private readonly Property<string> _privateResultTextProperty = new Property<string>();
    public Property<string> ResultTextProperty
    {
        get { return _privateResultTextProperty; }
    }
    public string ResultText
    {
        get
        {
            return ResultTextProperty.GetValue();
        }
        set
        {
            ResultTextProperty.SetValue(value);
        }
    }

    /// <summary>
    /// Result preview icon. The result keeps the input's material type, so this is the same icon as
    /// the input material.
    /// </summary>
    private readonly Property<Texture2D> _privateResultMaterialImageProperty = new Property<Texture2D>();
    public Property<Texture2D> ResultMaterialImageProperty
    {
        get { return _privateResultMaterialImageProperty; }
    }
    public Texture2D ResultMaterialImage
    {
        get
        {
            return ResultMaterialImageProperty.GetValue();
        }
        set
        {
            ResultMaterialImageProperty.SetValue(value);
        }
    }

    private readonly Property<Texture2D> _privateInputMaterialImageProperty = new Property<Texture2D>();
    public Property<Texture2D> InputMaterialImageProperty
    {
        get { return _privateInputMaterialImageProperty; }
    }
    public Texture2D InputMaterialImage
    {
        get
        {
            return InputMaterialImageProperty.GetValue();
        }
        set
        {
            InputMaterialImageProperty.SetValue(value);
        }
    }

    private readonly Property<Texture2D> _privateOutputMaterialImageProperty = new Property<Texture2D>();
    public Property<Texture2D> OutputMaterialImageProperty
    {
        get { return _privateOutputMaterialImageProperty; }
    }
    public Texture2D OutputMaterialImage
    {
        get
        {
            return OutputMaterialImageProperty.GetValue();
        }
        set
        {
            OutputMaterialImageProperty.SetValue(value);
        }
    }

    /// <summary>
    /// The four slot images show the material icon once per owned unit, up to four. SetNewMaterial
    /// clears them to null before filling them.
    /// </summary>
    private readonly Property<Texture2D> _privateFirstMaterialImageProperty = new Property<Texture2D>();
    public Property<Texture2D> FirstMaterialImageProperty
    {
        get { return _privateFirstMaterialImageProperty; }
    }
    public Texture2D FirstMaterialImage
    {
        get
        {
            return FirstMaterialImageProperty.GetValue();
        }
        set
        {
            FirstMaterialImageProperty.SetValue(value);
        }
    }

    private readonly Property<Texture2D> _privateSecondMaterialImageProperty = new Property<Texture2D>();
    public Property<Texture2D> SecondMaterialImageProperty
    {
        get { return _privateSecondMaterialImageProperty; }
    }
    public Texture2D SecondMaterialImage
    {
        get
        {
            return SecondMaterialImageProperty.GetValue();
        }
        set
        {
            SecondMaterialImageProperty.SetValue(value);
        }
    }

    private readonly Property<Texture2D> _privateThirdMaterialImageProperty = new Property<Texture2D>();
    public Property<Texture2D> ThirdMaterialImageProperty
    {
        get { return _privateThirdMaterialImageProperty; }
    }
    public Texture2D ThirdMaterialImage
    {
        get
        {
            return ThirdMaterialImageProperty.GetValue();
        }
        set
        {
            ThirdMaterialImageProperty.SetValue(value);
        }
    }

    private readonly Property<Texture2D> _privateFourthMaterialImageProperty = new Property<Texture2D>();
    public Property<Texture2D> FourthMaterialImageProperty
    {
        get { return _privateFourthMaterialImageProperty; }
    }
    public Texture2D FourthMaterialImage
    {
        get
        {
            return FourthMaterialImageProperty.GetValue();
        }
        set
        {
            FourthMaterialImageProperty.SetValue(value);
        }
    }

    /// <summary>
    /// The *MaterialClass channels hold class background textures loaded from
    /// materialClassBackground/material_background{n}, where n is the class's integer value.
    /// </summary>
    private readonly Property<Texture2D> _privateInputMaterialClassProperty = new Property<Texture2D>();
    public Property<Texture2D> InputMaterialClassProperty
    {
        get { return _privateInputMaterialClassProperty; }
    }
    public Texture2D InputMaterialClass
    {
        get
        {
            return InputMaterialClassProperty.GetValue();
        }
        set
        {
            InputMaterialClassProperty.SetValue(value);
        }
    }

    private readonly Property<Texture2D> _privateOutputMaterialClassProperty = new Property<Texture2D>();
    public Property<Texture2D> OutputMaterialClassProperty
    {
        get { return _privateOutputMaterialClassProperty; }
    }
    public Texture2D OutputMaterialClass
    {
        get
        {
            return OutputMaterialClassProperty.GetValue();
        }
        set
        {
            OutputMaterialClassProperty.SetValue(value);
        }
    }

    private readonly Property<Texture2D> _privateFirstMaterialClassProperty = new Property<Texture2D>();
    public Property<Texture2D> FirstMaterialClassProperty
    {
        get { return _privateFirstMaterialClassProperty; }
    }
    public Texture2D FirstMaterialClass
    {
        get
        {
            return FirstMaterialClassProperty.GetValue();
        }
        set
        {
            FirstMaterialClassProperty.SetValue(value);
        }
    }

    private readonly Property<Texture2D> _privateSecondMaterialClassProperty = new Property<Texture2D>();
    public Property<Texture2D> SecondMaterialClassProperty
    {
        get { return _privateSecondMaterialClassProperty; }
    }
    public Texture2D SecondMaterialClass
    {
        get
        {
            return SecondMaterialClassProperty.GetValue();
        }
        set
        {
            SecondMaterialClassProperty.SetValue(value);
        }
    }

    private readonly Property<Texture2D> _privateThirdMaterialClassProperty = new Property<Texture2D>();
    public Property<Texture2D> ThirdMaterialClassProperty
    {
        get { return _privateThirdMaterialClassProperty; }
    }
    public Texture2D ThirdMaterialClass
    {
        get
        {
            return ThirdMaterialClassProperty.GetValue();
        }
        set
        {
            ThirdMaterialClassProperty.SetValue(value);
        }
    }

    private readonly Property<Texture2D> _privateFourthMaterialClassProperty = new Property<Texture2D>();
    public Property<Texture2D> FourthMaterialClassProperty
    {
        get { return _privateFourthMaterialClassProperty; }
    }
    public Texture2D FourthMaterialClass
    {
        get
        {
            return FourthMaterialClassProperty.GetValue();
        }
        set
        {
            FourthMaterialClassProperty.SetValue(value);
        }
    }

    private readonly Property<Texture2D> _privateResultMaterialClassProperty = new Property<Texture2D>();
    public Property<Texture2D> ResultMaterialClassProperty
    {
        get { return _privateResultMaterialClassProperty; }
    }
    public Texture2D ResultMaterialClass
    {
        get
        {
            return ResultMaterialClassProperty.GetValue();
        }
        set
        {
            ResultMaterialClassProperty.SetValue(value);
        }
    }

    /// <summary>
    /// Shows the first-time info box, driven by the isfirstcombine PlayerPrefs float.
    /// </summary>
    private readonly Property<bool> _privateInfoVisibilityProperty = new Property<bool>();
    public Property<bool> InfoVisibilityProperty
    {
        get { return _privateInfoVisibilityProperty; }
    }

    public bool InfoVisibility
    {
        get
        {
            return InfoVisibilityProperty.GetValue();
        }
        set
        {
            InfoVisibilityProperty.SetValue(value);
        }
    }
    #endregion

    /// <summary>
    /// Passes this block's layout path to DynamicControl.
    /// </summary>
    public CombinationBlock()
        : base("BuildingsPanel/Blacksmith/Combination/Combination")
    { }

    /// <summary>
    /// Result of the pending combine. SetNewMaterial stores it only on the combine branch, and
    /// CraftCurrentMaterial reads it.
    /// </summary>
    MaterialType _resultMaterialType;
    MaterialClassType _resultMaterialClassType;
    Int32 _resultMaterialCount;
    /// <summary>
    /// Count from the last SetNewMaterial call, stored even on the error branches. CombineClick
    /// compares it with COMBINE_MATERIAL_COUNT.
    /// </summary>
    Int32 _currentMaterialCount;
    /// <summary>
    /// Slot frame sprites, tinted white when the slot is filled and red for each missing unit.
    /// </summary>
    UISprite _oneSprite;
    UISprite _twoSprite;
    UISprite _thereSprite;
    UISprite _fourSprite;
    /// <summary>
    /// Tweens that animate the result preview while a combine is pending. CraftCurrentMaterial
    /// turns them off.
    /// </summary>
    TweenAlpha _tweenAlpha;
    TweenScale _tweenScale;

    /// <summary>
    /// Result icon texture, reset to opaque white at scale 1 after the tweens stop.
    /// </summary>
    UITexture _resultTexture;

    public override Point PreferableSize { get { return new Point(768, 434); } }

    protected override void CreateControls()
    {
        // Runs first because every lookup below goes through Instance.
        base.CreateControls();

        // Starting state: materials can be requested, but Combine stays off until SetNewMaterial
        // has chosen a material.
        GetMaterialEnabled = true;
        CombineEnabled = false;

        CombineButtonText = Language.Common.Combine;
        GetMaterialButtonText = Language.Common.GetMaterial;
        InfoText = Language.Forge_Dialog.CombineMaterialsToImproveTheirQuality;

        TitleState = TITLE_INFO_STATE;

        // Slots one to four map to children 0, 1, 4 and 3 of Textures, in that order. Reordering
        // the layout's children changes which frame each sprite tints.
        _oneSprite = Instance.transform.Find("Textures").GetChild(0).GetComponentInChildren<UISprite>();
        _twoSprite = Instance.transform.Find("Textures").GetChild(1).GetComponentInChildren<UISprite>();
        _thereSprite = Instance.transform.Find("Textures").GetChild(4).GetComponentInChildren<UISprite>();
        _fourSprite = Instance.transform.Find("Textures").GetChild(3).GetComponentInChildren<UISprite>();

        // Child 9 of Icons holds the result texture. The tweens are the first TweenAlpha and
        // TweenScale found anywhere under Icons.
        _resultTexture = Instance.transform.Find("Icons").GetChild(9).GetComponentInChildren<UITexture>();
        _tweenAlpha = Instance.transform.Find("Icons").GetComponentInChildren<TweenAlpha>();
        _tweenScale = Instance.transform.Find("Icons").GetComponentInChildren<TweenScale>();

        // GetFloat returns 0 when the key is absent, so a new player sees the info box. CloseInfo
        // and CombineClick write 1, which hides it the next time the block is created.
        var flag = PlayerPrefs.GetFloat("isfirstcombine");

        // The float is cast to int first, so a stored 0.5 becomes 0 and still counts as unseen.
        InfoVisibility = (int)flag == 0;
    }

    /// <summary>
    /// Opens MaterialInfoPanel, the same panel CombineClick opens when fewer than four units are
    /// selected.
    /// </summary>
    public void GetMaterialClick()
    {
        PanelManager.Instance.OpenPanel(typeof(MaterialInfoPanel));
    }

    /// <summary>
    /// Hides the info box and stores 1, so CreateControls keeps it hidden next time.
    /// </summary>
    public void CloseInfo()
    {
        InfoVisibility = false;

        PlayerPrefs.SetFloat("isfirstcombine", 1);
    }

    /// <summary>
    /// Loads a selected stack into the view and picks one of three outcomes. Legendary input is
    /// rejected, fewer than four units show the missing slots in red, and four or more prepare a
    /// combine into the next class. The whole view is reset at the start of every call, before any
    /// branch.
    /// </summary>
    public void SetNewMaterial(
        MaterialType type,
        MaterialClassType classtype,
        Int32 count)
    {
        // Stored before any branch, so CombineClick sees the real count even while an error state
        // is shown.
        _currentMaterialCount = count;
        // White undoes any red tint left by an earlier call that had fewer units.
        _oneSprite.color = new Color(1.0f, 1.0f, 1.0f);
        _twoSprite.color = new Color(1.0f, 1.0f, 1.0f);
        _thereSprite.color = new Color(1.0f, 1.0f, 1.0f);
        _fourSprite.color = new Color(1.0f, 1.0f, 1.0f);

        // Clears every image, class background and result text, so no slot keeps content from the
        // previous material.
        SetImage(ResultMaterialImageProperty, null);
        SetImage(FirstMaterialImageProperty, null);
        SetImage(SecondMaterialImageProperty, null);
        SetImage(ThirdMaterialImageProperty, null);
        SetImage(FourthMaterialImageProperty, null);

        FirstMaterialClass = null;
        SecondMaterialClass = null;
        ThirdMaterialClass = null;
        FourthMaterialClass = null;
        ResultMaterialClass = null;
        InputMaterialClass = null;
        OutputMaterialClass = null;

        ResultMaterialName = String.Empty;
        ResultText = String.Empty;

        // Enabled by default, and only the Legendary branch turns it back off. With too few units,
        // Combine stays clickable, and CombineClick sends the player to MaterialInfoPanel instead
        // of crafting.
        CombineEnabled = true;

        // Legendary is tested before the count, so a Legendary stack of any size ends here with
        // Combine disabled.
        if (classtype == MaterialClassType.Legendary)
        {
            TitleState = TITLE_ERROR_STATE;
            ErrorText = Language.Forge_Dialog.ImpossibleToUpgradeEpicMaterial;

            CombineEnabled = false;

            return;
        }

        // With 1 to 3 units, the owned units fill the first slots with icon and class background,
        // and the remaining frames turn red. For example, count 2 fills slots one and two and
        // reddens three and four. A count of 0 or below matches no case, so all slots stay empty
        // and white.
        if (count < COMBINE_MATERIAL_COUNT)
        {
            TitleState = TITLE_MATERIAL_ERROR_STATE;
            ErrorText = Language.Forge_Dialog.NotEnoughMaterialsBuySome;

            switch (count)
            {
                // Count 1: only slot one is filled, and frames two to four turn red.
                case 1:

                    SetImage(FirstMaterialImageProperty, Core.Game.Dictionary.Materials[type].Icon);
                    // The background path ends in the class's integer value; a class whose value
                    // is 2 loads materialClassBackground/material_background2.
                    this.SetImageFromResource(
                        FirstMaterialClassProperty,
                        String.Format("materialClassBackground/material_background{0}", (Int32)classtype));
                    _twoSprite.color = new Color(1.0f, 0.0f, 0.0f);
                    _thereSprite.color = new Color(1.0f, 0.0f, 0.0f);
                    _fourSprite.color = new Color(1.0f, 0.0f, 0.0f);
                    break;
                case 2:

                    SetImage(FirstMaterialImageProperty, Core.Game.Dictionary.Materials[type].Icon);
                    SetImage(SecondMaterialImageProperty, Core.Game.Dictionary.Materials[type].Icon);
                    this.SetImageFromResource(
                        FirstMaterialClassProperty,
                        String.Format("materialClassBackground/material_background{0}", (Int32)classtype));
                    this.SetImageFromResource(
                        SecondMaterialClassProperty,
                        String.Format("materialClassBackground/material_background{0}", (Int32)classtype));
                    _thereSprite.color = new Color(1.0f, 0.0f, 0.0f);
                    _fourSprite.color = new Color(1.0f, 0.0f, 0.0f);

                    break;
                // Count 3: three slots are filled, and only the fourth frame turns red.
                case 3:

                    SetImage(FirstMaterialImageProperty, Core.Game.Dictionary.Materials[type].Icon);
                    SetImage(SecondMaterialImageProperty, Core.Game.Dictionary.Materials[type].Icon);
                    SetImage(ThirdMaterialImageProperty, Core.Game.Dictionary.Materials[type].Icon);

                    this.SetImageFromResource(
                        FirstMaterialClassProperty,
                        String.Format("materialClassBackground/material_background{0}", (Int32)classtype));
                    this.SetImageFromResource(
                        SecondMaterialClassProperty,
                        String.Format("materialClassBackground/material_background{0}", (Int32)classtype));
                    this.SetImageFromResource(
                        ThirdMaterialClassProperty,
                        String.Format("materialClassBackground/material_background{0}", (Int32)classtype));

                    _fourSprite.color = new Color(1.0f, 0.0f, 0.0f);
                    break;
            }

            // Returns before the result fields are written, so they keep the values from the last
            // call that reached the combine branch.
            return;
        }

        // The result is the same material type at the next enum value of the class, so this relies
        // on the enum listing classes in ascending order. The count is fixed at one unit.
        _resultMaterialType = type;
        _resultMaterialClassType = classtype + 1;
        _resultMaterialCount = 1;

        TitleState = TITLE_COMBINE_STATE;

        // Shows "x4", built by concatenating the constant.
        InputMaterialCountText = "x" + COMBINE_MATERIAL_COUNT;

        // Each class gets its own NGUI [RRGGBB] color tag around the localized class label, after
        // the material name in FFF5BB. Language.Materials.Name and Material_Types are indexed by
        // the enum's integer value, so their order has to match the enums.
        switch (classtype)
        {
            case MaterialClassType.Legendary:

                InputMaterialName =
                    "[FFF5BB]" +
                    Language.Materials.Name[(Int32)type] +
                    "[FFF5BB] [efba00](" +
                    Language.Forge_Dialog.Material_Types[(Int32)classtype] +
                    ")[efba00]";
                break;

            case MaterialClassType.Epic:

                InputMaterialName =
                    "[FFF5BB]" +
                    Language.Materials.Name[(Int32)type] +
                    "[FFF5BB] [84268f](" +
                    Language.Forge_Dialog.Material_Types[(Int32)classtype] +
                    ")[84268f]";
                break;

            case MaterialClassType.Magic:

                InputMaterialName =
                    "[FFF5BB]" +
                    Language.Materials.Name[(Int32)type] +
                    "[FFF5BB] [1860aa](" +
                    Language.Forge_Dialog.Material_Types[(Int32)classtype] +
                    ")[1860aa]";
                break;

            case MaterialClassType.Unusual:

                InputMaterialName =
                    "[FFF5BB]" +
                    Language.Materials.Name[(Int32)type] +
                    "[FFF5BB] [46870d](" +
                    Language.Forge_Dialog.Material_Types[(Int32)classtype] +
                    ")[46870d]";
                break;

            case MaterialClassType.Usual:

                InputMaterialName =
                    "[FFF5BB]" +
                    Language.Materials.Name[(Int32)type] +
                    "[FFF5BB] [ffffff](" +
                    Language.Forge_Dialog.Material_Types[(Int32)classtype] +
                    ")[ffffff]";
                break;

            case MaterialClassType.Simple:

                InputMaterialName =
                    "[FFF5BB]" +
                    Language.Materials.Name[(Int32)type] +
                    "[FFF5BB] [7d7d7d](" +
                    Language.Forge_Dialog.Material_Types[(Int32)classtype] +
                    ")[7d7d7d]";
                break;
        }

        SetImage(InputMaterialImageProperty, Core.Game.Dictionary.Materials[type].Icon);

        // Always "x1", since _resultMaterialCount was just set to 1.
        OutputMaterialCountText = "x" + _resultMaterialCount;

        // Uses the same color scheme as the input name, applied to the result class. If the
        // incremented class matches no case, OutputMaterialName keeps its previous value.
        switch (_resultMaterialClassType)
        {
            case MaterialClassType.Legendary:

                OutputMaterialName =
                    "[FFF5BB]" +
                    Language.Materials.Name[(Int32)_resultMaterialType] +
                    "[FFF5BB] [efba00](" +
                    Language.Forge_Dialog.Material_Types[(Int32)_resultMaterialClassType] +
                    ")[efba00]";
                break;

            case MaterialClassType.Epic:

                OutputMaterialName =
                    "[FFF5BB]" +
                    Language.Materials.Name[(Int32)_resultMaterialType] +
                    "[FFF5BB] [84268f](" +
                    Language.Forge_Dialog.Material_Types[(Int32)_resultMaterialClassType] +
                    ")[84268f]";
                break;

            case MaterialClassType.Magic:

                OutputMaterialName =
                    "[FFF5BB]" +
                    Language.Materials.Name[(Int32)_resultMaterialType] +
                    "[FFF5BB] [1860aa](" +
                    Language.Forge_Dialog.Material_Types[(Int32)_resultMaterialClassType] +
                    ")[1860aa]";
                break;

            case MaterialClassType.Unusual:

                OutputMaterialName =
                    "[FFF5BB]" +
                    Language.Materials.Name[(Int32)_resultMaterialType] +
                    "[FFF5BB] [46870d](" +
                    Language.Forge_Dialog.Material_Types[(Int32)_resultMaterialClassType] +
                    ")[46870d]";
                break;

            case MaterialClassType.Usual:

                OutputMaterialName =
                    "[FFF5BB]" +
                    Language.Materials.Name[(Int32)_resultMaterialType] +
                    "[FFF5BB] [ffffff](" +
                    Language.Forge_Dialog.Material_Types[(Int32)_resultMaterialClassType] +
                    ")[ffffff]";
                break;

            case MaterialClassType.Simple:

                OutputMaterialName =
                    "[FFF5BB]" +
                    Language.Materials.Name[(Int32)_resultMaterialType] +
                    "[FFF5BB] [7d7d7d](" +
                    Language.Forge_Dialog.Material_Types[(Int32)_resultMaterialClassType] +
                    ")[7d7d7d]";
                break;
        }

        // Reset, together with the explicit alpha 0.8 and scale 1, puts the preview back at a
        // known start before the tweens are enabled again.
        _tweenAlpha.Reset();
        _tweenScale.Reset();
        _tweenAlpha.alpha = 0.8f;
        _tweenScale.scale = new Vector3(1.0f, 1.0f, 1.0f);

        _tweenAlpha.enabled = true;
        _tweenScale.enabled = true;

        // The result and output backgrounds use the next class, while the four slots and the input
        // use the selected class.
        this.SetImageFromResource(
            ResultMaterialClassProperty,
            String.Format(
                "materialClassBackground/material_background{0}",
                (Int32)_resultMaterialClassType));

        SetImage(ResultMaterialImageProperty, Core.Game.Dictionary.Materials[_resultMaterialType].Icon);

        // All four slots are filled because at least four units are available on this branch.
        SetImage(FirstMaterialImageProperty, Core.Game.Dictionary.Materials[type].Icon);
        SetImage(SecondMaterialImageProperty, Core.Game.Dictionary.Materials[type].Icon);
        SetImage(ThirdMaterialImageProperty, Core.Game.Dictionary.Materials[type].Icon);
        SetImage(FourthMaterialImageProperty, Core.Game.Dictionary.Materials[type].Icon);
        // _resultMaterialType equals type here, so this assigns the same icon as the earlier
        // result image call.
        SetImage(ResultMaterialImageProperty, Core.Game.Dictionary.Materials[type].Icon);

        this.SetImageFromResource(
            FirstMaterialClassProperty,
            String.Format("materialClassBackground/material_background{0}", (Int32)classtype));
        this.SetImageFromResource(
            SecondMaterialClassProperty,
            String.Format("materialClassBackground/material_background{0}", (Int32)classtype));
        this.SetImageFromResource(
            ThirdMaterialClassProperty,
            String.Format("materialClassBackground/material_background{0}", (Int32)classtype));
        this.SetImageFromResource(
            FourthMaterialClassProperty,
            String.Format("materialClassBackground/material_background{0}", (Int32)classtype));
        this.SetImageFromResource(
            InputMaterialClassProperty,
            String.Format("materialClassBackground/material_background{0}", (Int32)classtype));
        this.SetImageFromResource(
            OutputMaterialClassProperty,
            String.Format("materialClassBackground/material_background{0}", (Int32)_resultMaterialClassType));

        CombineEnabled = true;
    }

    /// <summary>
    /// Shows the result of the pending combine and starts it through CraftManager. It relies on the
    /// result fields written by the last SetNewMaterial call that reached the combine branch.
    /// </summary>
    public void CraftCurrentMaterial()
    {
        // Stays off until the next SetNewMaterial call turns it back on.
        CombineEnabled = false;

        TitleState = TITLE_RESULT_STATE;

        // The plain name without color tags. ResultText below carries the colored name together
        // with its class.
        ResultMaterialName = Language.Materials.Name[(Int32)_resultMaterialType];

        switch (_resultMaterialClassType)
        {
            case MaterialClassType.Legendary:

                ResultText =
                    "[FFF5BB]" +
                    Language.Materials.Name[(Int32)_resultMaterialType] +
                    "[FFF5BB] [efba00](" +
                    Language.Forge_Dialog.Material_Types[(Int32)_resultMaterialClassType] +
                    ")[efba00]";
                break;

            case MaterialClassType.Epic:

                ResultText =
                    "[FFF5BB]" +
                    Language.Materials.Name[(Int32)_resultMaterialType] +
                    "[FFF5BB] [84268f](" +
                    Language.Forge_Dialog.Material_Types[(Int32)_resultMaterialClassType] +
                    ")[84268f]";
                break;

            case MaterialClassType.Magic:

                ResultText =
                    "[FFF5BB]" +
                    Language.Materials.Name[(Int32)_resultMaterialType] +
                    "[FFF5BB] [1860aa](" +
                    Language.Forge_Dialog.Material_Types[(Int32)_resultMaterialClassType] +
                    ")[1860aa]";
                break;

            case MaterialClassType.Unusual:
                
                ResultText =
                    "[FFF5BB]" +
                    Language.Materials.Name[(Int32)_resultMaterialType] +
                    "[FFF5BB] [46870d](" +
                    Language.Forge_Dialog.Material_Types[(Int32)_resultMaterialClassType] +
                    ")[46870d]";
                break;

            case MaterialClassType.Usual:
                
                ResultText =
                    "[FFF5BB]" +
                    Language.Materials.Name[(Int32)_resultMaterialType] +
                    "[FFF5BB] [ffffff](" +
                    Language.Forge_Dialog.Material_Types[(Int32)_resultMaterialClassType] +
                    ")[ffffff]";
                break;

            case MaterialClassType.Simple:
                
                ResultText =
                    "[FFF5BB]" +
                    Language.Materials.Name[(Int32)_resultMaterialType] +
                    "[FFF5BB] [7d7d7d](" +
                    Language.Forge_Dialog.Material_Types[(Int32)_resultMaterialClassType] +
                    ")[7d7d7d]";
                break;
        }

        Update();

        // Stops the preview tweens, then forces the result texture to full opacity and normal
        // scale, so it does not stay at whatever frame the animation had reached.
        _tweenAlpha.enabled = false;
        _tweenScale.enabled = false;

        _resultTexture.color = new Color(1.0f, 1.0f, 1.0f, 1.0f);
        _resultTexture.gameObject.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);

        // Only the four input slots are emptied. The result image, its background and the input
        // and output panels keep their values.
        FirstMaterialClass = null;
        SecondMaterialClass = null;
        ThirdMaterialClass = null;
        FourthMaterialClass = null;

        SetImage(FirstMaterialImageProperty, null);
        SetImage(SecondMaterialImageProperty, null);
        SetImage(ThirdMaterialImageProperty, null);
        SetImage(FourthMaterialImageProperty, null);

        // The craft request is sent last, once the view is in its result state. Its count is the 1
        // set by SetNewMaterial.
        Core.Game.CraftManager.CraftMaterial(_resultMaterialType, _resultMaterialClassType, _resultMaterialCount);
    }

    /// <summary>
    /// Handles the Combine button. With fewer than four units it opens MaterialInfoPanel instead of
    /// crafting; otherwise it crafts and marks the first-time info as seen.
    /// </summary>
    public void CombineClick()
    {
        if (_currentMaterialCount < COMBINE_MATERIAL_COUNT)
        {
            PanelManager.Instance.OpenPanel(typeof(MaterialInfoPanel));
        }

        else
        {
            CraftCurrentMaterial();

            // Writes the same flag as CloseInfo, so a first combine also hides the info box in
            // later sessions.
            PlayerPrefs.SetFloat("isfirstcombine", 1);

            InfoVisibility = false;
        }
    }
}
