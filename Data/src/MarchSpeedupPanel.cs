/*
 * Speedup panel for a march. Besides the shared item list, it shows a march block and a mining
 * notice that starts hidden, and switches between them as the block reports the march direction.
 * Using an item plays a sound and sends a march speedup for the city and queue key.
 */
using Data;
using Braredex.Vikings.Server.API;
using Braredex.Vikings.Server.API.Dictionary;

public class MarchSpeedupPanel : SpeedupPanel
{
    private DynamicControl _mining;

    protected override float RemainingTime
    {
        get
        {
            var dataByMarchType = DataHelper.GetMarchData(Data.CityId, Data.QueueKey);
            return dataByMarchType != null ? dataByMarchType.RemainingTime : 0f;
        }
    }

    protected override void CreateControls()
    {
        base.CreateControls();
        Core.Server.March.SuccessSpeedUp += MarchSuccessSpeedUp;
    }

    public override void Clean()
    {
        base.Clean();
        Core.Server.March.SuccessSpeedUp -= MarchSuccessSpeedUp;
    }

    private void MarchSuccessSpeedUp(UpdateTypes type, MarchEventData data)
    {
        UpdateScroll();
    }

    protected override void AddSpeedupBlock()
    {
        // Set here because the base class calls this method before FillList, and FillList uses
        // _isMarch to offer march skip items instead of building skip items.
        _isMarch = true;
        CreateMiningControl();
        var speedupBlock = new MarchSpeedupBlock();
        speedupBlock.DirectionEvent += DirectionEventHandler;
        _background.AddChild(speedupBlock);
    }

    private void CreateMiningControl()
    {
        _mining = new BackgroundControl();
        _mining.Visible = false;
        // Added to the panel itself rather than to _background, so it stays visible when the
        // direction handler hides the speedup list.
        AddChild(_mining);
        var control = _mining.AddChild(new VerticalLayout(VerticalAnchor.Center));
        var ornamentAndButton = new TextWithOrnamentAndButton(Language.SpeedUpProcess_Dialog.YourTroopCapturedLocation + "\n" + Language.SpeedUpProcess_Dialog.CollectingResourcesInProgress, Language.Common.Information);
        ornamentAndButton.Clicked += InformationButtonClickHandler;
        control.AddChild(ornamentAndButton);
    }

    protected override void UseClickHandler(BaseItem.UseItemData data)
    {
        SoundManager.Instance.PlaySoundByName("acceleration", "\0");

        Core.Server.March.Speedup(Data.CityId, Data.QueueKey, data.Item.Id, data.Money);
        data.Result = true;
    }

    private void DirectionEventHandler(MarchDirection direction)
    {
        // Back and Return show the speedup list, while Mining and MiningBack show the mining
        // notice instead. Any other direction leaves visibility unchanged.
        switch (direction)
        {
            case MarchDirection.Back:
            case MarchDirection.Return:
                _background.Visible = true;
                _mining.Visible = false;
                break;

            case MarchDirection.Mining:
            case MarchDirection.MiningBack:
                _background.Visible = false;
                _mining.Visible = true;
                break;
        }
    }

    private void InformationButtonClickHandler()
    {
        // Without a command center in this city, the click only logs a warning.
        var buildingByType = DataHelper.GetBuildingByType(DictionaryInfo.BuildingType.CommandCenter, Data.CityId);
        if (buildingByType == null)
        {
            Core.LogWarning("No CommandCenter found");
            return;
        }
        PanelManager.OpenBuildingPanel(buildingByType, 3);
    }
}
