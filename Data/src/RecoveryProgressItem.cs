/*
 * Shows a warrior-recovery timer as a progress item. Clicking the icon opens the current city's
 * first hospital building, and accelerating opens the hospital speed-up dialog for this queue
 * entry.
 */
using Data;

public class RecoveryProgressItem : ProgressItem {
    public RecoveryProgressItem( RecoveryData queueData )
        : base( queueData ) {
        QueueData = queueData;
        ActionName = Language.City_Dialog.RecoveringWarriors;
    }

    public RecoveryData QueueData { get; private set; }

    public override void IconClick() {
        base.IconClick();

        // When the current city has no hospital, the base click action still runs but nothing more
        // opens.
        var buildingDatas = DataHelper.GetBuildingsByType( DictionaryInfo.BuildingType.Hospital, Core.Game.User.CurrentCityId );
        if( buildingDatas.Count == 0 ) {
            return;
        }
        PanelManager.OpenBuildingPanel( buildingDatas[0], 1 );
    }

    public override void Accelerate() {
        // The dialog is addressed by both city id and queue key taken from the recovery data.
        PanelManager.ShowHospitalSpeedup( QueueData.CityId, QueueData.QueueKey );
    }
}
