/*
 * Info tab for another clan: the clan's info block on top, with the join and write-to-leader
 * controls below it.
 */
using Data;

public class EnemyAllianceTabControl : DynamicControl
    {
        private readonly AllianceData _allianceData;

        public EnemyAllianceTabControl(AllianceData allianceData) : base("EmptyControlWithBackground") {
            _allianceData = allianceData;
        }

        protected override void CreateControls()
        {
            base.CreateControls();

            IsFlexibleHeight = IsFlexibleWidth = true;

            AddChild(new VBorderSpacingControl(16));

            AddChild(new EnemyAllianceInfoBlockControl(_allianceData));

            // The bottom control comes last, so it sits under the info block.
            AddChild(new EnemyAllianceBottomControl(_allianceData));
        }
    }
