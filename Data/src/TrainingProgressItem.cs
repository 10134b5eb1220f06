/*
 * Shows a unit-training timer as a progress item. Accelerate opens the training speed-up dialog
 * for this city and queue key. Clicking the icon opens the current city's first barracks building,
 * and does nothing if there is none.
 */
using Data;

public class TrainingProgressItem : ProgressItem {
    public TrainingProgressItem( UnitData unit ) : base( unit ) {
        QueueData = unit;
        ActionName = Language.City_Dialog.TrainingWarriors;
		
    }

    public UnitData QueueData { get; private set; }

    public override void Accelerate() {
        PanelManager.ShowUnitTrainingSpeedup( QueueData.CityId, QueueData.QueueKey );
    }

    /// <summary>
    /// Unlike the recovery item, this override does not call base.IconClick, so only the barracks
    /// panel logic runs.
    /// </summary>
    public override void IconClick() {
        var buildingDatas = DataHelper.GetBuildingsByType( DictionaryInfo.BuildingType.Barracks,
                                                           Core.Game.User.CurrentCityId );
        if ( buildingDatas.Count == 0 ) {
            return;
        }
        PanelManager.OpenBuildingPanel( buildingDatas[0], 2 );

    }
}
