/*
 * Wall tab for another clan: a flexible container that holds the clan's wall content.
 */
using Data;

public class EnemyAllianceWallTabControl : DynamicControl
    {
        private readonly AllianceData _allianceData;
        
        public EnemyAllianceWallTabControl(AllianceData allianceData) : base("EmptyControlWithBackground") {
		    _allianceData = allianceData;
		}

        protected override void CreateControls()
        {
            base.CreateControls();

            IsFlexibleHeight = IsFlexibleWidth = true;

            // The same clan data is passed through to the wall content.
            AddChild(new AllianceWallPanelContent(_allianceData));
        }
    }
