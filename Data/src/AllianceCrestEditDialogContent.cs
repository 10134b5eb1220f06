/*
 * Crest editor: three AllianceCrestsContainer pickers choose an icon, a form and a color.
 * ItemSelectedHandler turns each pick into the preview textures, and a color change rebuilds the
 * form list for that color. The chosen ids are joined into "icon;form;color;0". CreateButtonClick
 * hands that string to the alliance manager, ApplytButtonClick sends it to the server, and
 * BuyAndApplyButtonClick sends it with a true flag after a money check against the first GERB
 * item. CreateControls restores a crest from the "gerb" data before subscribing the handler; Clean
 * unsubscribes it.
 */
using System;
using UnityEngine;

public class AllianceCrestEditDialogContent : AllianceChangeInfoControl
{
    /// <summary>
    /// The three pickers; a SelectedId of -1 in any of them means the crest is incomplete, and the
    /// button handlers then send nothing.
    /// </summary>
    private AllianceCrestsContainer _icons;
    private AllianceCrestsContainer _forms;
    private AllianceCrestsContainer _colors;
    
    private readonly EZData.Property<Texture2D> _crestProperty = new EZData.Property<Texture2D>();
    public EZData.Property<Texture2D> CrestProperty { get { return _crestProperty; } }
    public Texture2D Crest { get { return CrestProperty.GetValue(); } set { CrestProperty.SetValue(value); } }
    
    private readonly EZData.Property<Texture2D> _backgroundProperty = new EZData.Property<Texture2D>();
    public EZData.Property<Texture2D> BackgroundProperty { get { return _backgroundProperty; } }
    public Texture2D Background { get { return BackgroundProperty.GetValue(); } set { BackgroundProperty.SetValue(value); } }
    
    private readonly EZData.Property<string> _createButtonTextProperty = new EZData.Property<string>();
    public EZData.Property<string> CreateButtonTextProperty { get { return _createButtonTextProperty; } }
    public string CreateButtonText { get { return CreateButtonTextProperty.GetValue(); } set { CreateButtonTextProperty.SetValue(value); } }
    
    
    private Data.ItemData _item;
    
    private readonly EZData.Property<int> _itemCountProperty = new EZData.Property<int>();
    public EZData.Property<int> ItemCountProperty { get { return _itemCountProperty; } }
    public int ItemCount { get { return ItemCountProperty.GetValue(); } set { ItemCountProperty.SetValue(value); } }
    
    private readonly EZData.Property<string> _itemCountTextProperty = new EZData.Property<string>();
    public EZData.Property<string> ItemCountTextProperty { get { return _itemCountTextProperty; } }
    public string ItemCountText { get { return ItemCountTextProperty.GetValue(); } set { ItemCountTextProperty.SetValue(value); } }
    
    private readonly EZData.Property<string> _itemBlockTextProperty = new EZData.Property<string>();
    public EZData.Property<string> ItemBlockTextProperty { get { return _itemBlockTextProperty; } }
    public string ItemBlockText { get { return ItemBlockTextProperty.GetValue(); } set { ItemBlockTextProperty.SetValue(value); } }
    
    private readonly EZData.Property<int> _itemPriceTextProperty = new EZData.Property<int>();
    public EZData.Property<int> ItemPriceTextProperty { get { return _itemPriceTextProperty; } }
    public int ItemPriceText { get { return ItemPriceTextProperty.GetValue(); } set { ItemPriceTextProperty.SetValue(value); } }
    
    private readonly EZData.Property<string> _applytButtonTextProperty = new EZData.Property<string>();
    public EZData.Property<string> ApplytButtonTextProperty { get { return _applytButtonTextProperty; } }
    public string ApplytButtonText { get { return ApplytButtonTextProperty.GetValue(); } set { ApplytButtonTextProperty.SetValue(value); } }
    
    private readonly EZData.Property<string> _buyAndApplyButtonTextProperty = new EZData.Property<string>();
    public EZData.Property<string> BuyAndApplyButtonTextProperty { get { return _buyAndApplyButtonTextProperty; } }
    public string BuyAndApplyButtonText { get { return BuyAndApplyButtonTextProperty.GetValue(); } set { BuyAndApplyButtonTextProperty.SetValue(value); } }
    
    private readonly EZData.Property<Texture2D> _itemIconProperty = new EZData.Property<Texture2D>();
    public EZData.Property<Texture2D> ItemIconProperty { get { return _itemIconProperty; } }
    public Texture2D ItemIcon { get { return ItemIconProperty.GetValue(); } set { ItemIconProperty.SetValue(value); } }

    private DictionaryInfo.Item _dictionaryItem;
    /// <summary>
    /// Chooses the layout in the constructor and, in CreateControls, whether the GERB item block is
    /// filled.
    /// </summary>
    private bool _saveGerb;

    public AllianceCrestEditDialogContent(bool saveGerb)
        : base(saveGerb ? "AlliancePanel/AllianceCrestEditDialogWithSaveContent" : "AlliancePanel/AllianceCrestEditDialogContent")
    {
        _saveGerb = saveGerb;
    }
    
    public void CreateButtonClick()
    {
        if (_icons.SelectedId == -1 || _forms.SelectedId == -1 || _colors.SelectedId == -1)
            return;
        // Builds the crest string in icon;form;color order with a fixed trailing 0; icon 2, form 0
        // and color 5 give "2;0;5;0".
        string gerb = _icons.SelectedId + ";" + _forms.SelectedId + ";" + _colors.SelectedId + ";0";

        // Unlike the Apply paths, this one passes the crest to the alliance manager rather than
        // Core.Server and does not compare it with the current crest.
        Core.Game.AllianceManager.SelectGerb(gerb);
        PanelManager.Back();
    }
    
    public void ApplytButtonClick()
    {
        if (_icons.SelectedId == -1 || _forms.SelectedId == -1 || _colors.SelectedId == -1)
            return;
        string gerb = _icons.SelectedId + ";" + _forms.SelectedId + ";" + _colors.SelectedId + ";0";
        
        // A string equal to the alliance's current Gerb counts as no change, so the comparison
        // relies on the same format, including the trailing 0.
        if (gerb.Equals(Core.Game.User.Alliance.Gerb))
        {
            PanelManager.OpenAlertDialog(Language.Message.Attention, Language.Message.YouHaventMadeAnyChangesToEmblemOfYourClan, PanelManager.Back, Language.Common.Close);
            return;
        }
        
        Core.Server.Alliance.ChangeGerb(gerb);
        PanelManager.Back();
    }
    
    public void BuyAndApplyButtonClick()
    {
        if(_dictionaryItem == null)
            return;
        
        // Money is checked before the selection, so a user short of money is told so even with an
        // incomplete crest; 40 money against a RealMoney of 50 opens the alert.
        if(Core.Game.User.Money < (int)_dictionaryItem.RealMoney)
        {
            PanelManager.OpenAlertDialog(_dictionaryItem.Name, Language.Units_Dialog.CantTrainByDonateNotEnoughMoney, PanelManager.Back, Language.Common.Back);
            return;
        }

		if (_icons.SelectedId == -1 || _forms.SelectedId == -1 || _colors.SelectedId == -1)
			return;
        string gerb = _icons.SelectedId + ";" + _forms.SelectedId + ";" + _colors.SelectedId + ";0";
        
        if (gerb.Equals(Core.Game.User.Alliance.Gerb))
        {
            PanelManager.OpenAlertDialog(Language.Message.Attention, Language.Message.YouHaventMadeAnyChangesToEmblemOfYourClan, PanelManager.Back, Language.Common.Close);
            return;
        }
        
        // The true argument is the only difference from the Apply call.
        Core.Server.Alliance.ChangeGerb(gerb, true);
        PanelManager.Back();
    }
    
    public override void Clean()
    {
        base.Clean();
        if(_icons!=null)
            _icons.ItemSelected -= ItemSelectedHandler;
        if(_forms!=null)
            _forms.ItemSelected -= ItemSelectedHandler;
        if (_colors != null)
            _colors.ItemSelected -= ItemSelectedHandler;
    }
    
    protected override void CreateControls()
    {
        base.CreateControls();
        IsFlexibleHeight = IsFlexibleWidth = true;
        
        AddChild(new VBorderSpacingControl(286));
        
        CreateButtonText = Language.Common.Save;
        
        _icons = (AllianceCrestsContainer)AddChild(new AllianceCrestsContainer(CrestColor.ContainerType.Icons));
        _forms = (AllianceCrestsContainer)AddChild(new AllianceCrestsContainer(CrestColor.ContainerType.Forms));
        _colors = (AllianceCrestsContainer)AddChild(new AllianceCrestsContainer(CrestColor.ContainerType.Colors));

        // Restores a crest string if one was passed; an empty string takes the default branch,
        // which previews whatever the pickers select on their own.
        string gerb2 = Data.Get<string>("gerb");
        if (gerb2.Length > 0)
        {
            var arr = gerb2.Split(new char[] {';'});
            // Only a four-part string is restored; any other count leaves the pickers and previews
            // untouched. Each part must be an integer, or Convert.ToInt32 throws.
            if (arr.Length == 4)
            {
                string iconIdAsString = arr[0];
                string formIdAsString = arr[1];
                string colorIdAsString = arr[2];

                _icons.SelectItem(Convert.ToInt32(iconIdAsString));
                // The color is selected and the form list refreshed for it before the form is
                // selected, so the form id is looked up in the stored color's list.
                _colors.SelectItem(Convert.ToInt32(colorIdAsString));
                _forms.Refresh(Convert.ToInt32(colorIdAsString));
                _forms.SelectItem(Convert.ToInt32(formIdAsString));
                
                // The handler isn't subscribed yet, so it is called by hand to set the crest and
                // background previews; the color needs no call since it only shapes the form list.
                ItemSelectedHandler(CrestColor.ContainerType.Icons, Convert.ToInt32(iconIdAsString));
                ItemSelectedHandler(CrestColor.ContainerType.Forms, Convert.ToInt32(formIdAsString));

            }
        }
        else
        {
            ItemSelectedHandler(CrestColor.ContainerType.Icons, _icons.SelectedId);
            _forms.Refresh(_colors.SelectedId);
            ItemSelectedHandler(CrestColor.ContainerType.Forms, _forms.SelectedId);
        }
        
        // Subscribed only after the initial selections, so the setup above reaches the handler
        // only through the explicit calls.
        _icons.ItemSelected += ItemSelectedHandler;
        _forms.ItemSelected += ItemSelectedHandler;
        _colors.ItemSelected += ItemSelectedHandler;
        AddChild(new AllianceSelectedCrestsBorder());
        
        if (_saveGerb)
        {
            foreach (var keyValue in Core.Game.Dictionary.Items)
            {
                if (keyValue.Value.Type == Braredex.Vikings.Server.API.Dictionary.ItemType.GERB)
                {
                    _dictionaryItem = keyValue.Value;
                    break;
                }
            }
            
            // Without a GERB item the method returns here, which also skips the Update call at the
            // end.
            if(_dictionaryItem == null)
                return;
            
            ItemBlockText = string.Format("[dca563]" + Language.Alliance_PlayerIn_Dialog.WithHelpOfItemChangeClanEmblemYouCanChangeYourClanEmblem + "[-]", 
            "[fff5bb]"+(string)Language.Items.Name[_dictionaryItem.Id]+"[-]");
            ItemPriceText = _dictionaryItem.RealMoney;
            ApplytButtonText = Language.Common.Apply;
            BuyAndApplyButtonText = Language.Common.BuyAndApply;
            _item = DataHelper.GetUserItem(_dictionaryItem.Id);
            SetImage(ItemIconProperty, _dictionaryItem.IconURL);
            // A missing item and a zero count both give 0; with 3 items the text reads PlayerHas
            // followed by "x3".
            ItemCount = _item == null || _item.Count == 0 ? 0 : _item.Count;
            ItemCountText = Language.Items_Store_Dialog.PlayerHas + "x"+ ItemCount;
        }
        
        Update();
    }
    
    /// <summary>
    /// Works in two steps: it finds the asset id of the picked entry, then acts on it by type.
    /// Dictionary entries are read at id + 1, so picker id 0 reads entry 1.
    /// </summary>
    private void ItemSelectedHandler(CrestColor.ContainerType type, int id)
    {
        string assetId = string.Empty;
        if(type == CrestColor.ContainerType.Icons)
        {
            assetId = Core.Game.Dictionary.AllianceCrestsIcons[id+1].AssetId;
        }

        else if (type == CrestColor.ContainerType.Colors)
        {
            assetId = Core.Game.Dictionary.AllianceCrestsColors[id + 1].AssetId;
        }

        else if (type == CrestColor.ContainerType.Forms)
        {
            // A form's asset comes from the selected color's own form list, so the same form id
            // can give different assets under different colors.
            var selectedColor = Core.Game.Dictionary.AllianceCrestsColors[_colors.SelectedId + 1];
            if (selectedColor == null)
                return;
			assetId = selectedColor.Forms[id + 1].AssetId;
			// A missing form asset is logged with both one-based ids and stops the handler,
			// leaving the background as it was.
			if(assetId == null)
			{
				Core.LogWarning("Asset is null for form id: " + (id + 1) + " of color " + (_colors.SelectedId + 1));
				return;
			}
        }
        
        // An empty asset id also stops here; for colors this check is the only use of the id,
        // since a color sets no texture directly.
        if (assetId.Length == 0)
            return;
        
        if (type == CrestColor.ContainerType.Icons)
        {
            SetImage(CrestProperty, assetId);
        }
        else if (type == CrestColor.ContainerType.Colors)
        {
            // A color pick rebuilds the form list for the new color and reselects the current form
            // id. It then recurses once with Forms, so the background shows that form in the new
            // color.
            _forms.Refresh(id);
            _forms.SelectItem(_forms.SelectedId);
            ItemSelectedHandler(CrestColor.ContainerType.Forms, _forms.SelectedId);
        }
        else if (type == CrestColor.ContainerType.Forms)
        {
            SetImage(BackgroundProperty, assetId);
        }
    }
}
