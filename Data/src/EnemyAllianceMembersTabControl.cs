/*
 * Shows another clan's members in a scroll view, grouped by rank. The member list is sorted by
 * user name, then rebuilt into five role-list controls ordered from RankV down to RankI. Each
 * member goes into the group that matches their role, and groups with no members are hidden.
 */
using System.Collections.Generic;
using Data;

public class EnemyAllianceMembersTabControl : DynamicControl
    {
        #region Fields

        private Data.AllianceData _allianceData;
        /// <summary>
        /// Group containers, filled in again on each rebuild.
        /// </summary>
        DynamicControl RankV;
        DynamicControl RankIV;
        DynamicControl RankIII;
        DynamicControl RankII;
        DynamicControl RankI;
        #endregion


        #region Services

        private List<AllianceMemberData> _members;
        private Scroll _scroll;
        
        #endregion

        public EnemyAllianceMembersTabControl(Data.AllianceData allianceData) : base("EmptyControlWithBackground") {
            _allianceData = allianceData;
        }

        protected override void CreateControls()
        {
            base.CreateControls();

            IsFlexibleHeight = IsFlexibleWidth = true;

            AddChild(new VBorderSpacingControl(16));

            _scroll = (Scroll) AddChild(new Scroll());

            AddChild(new VBorderSpacingControl(16));

            _members = _allianceData.Members.List;

            // Sorts the list from Members.List in place, comparing user names with string.Compare,
            // so each rank group lists members by name.
            _members.Sort((mmb1, mmb2) => string.Compare(mmb1.User.Name, mmb2.User.Name));
            UpdateMembersList();
        }

        private void UpdateMembersList()
        {
            if (_members == null)
            {
                return;
            }

            // Clearing the scroll and resetting its position first lets a rebuild start from an
            // empty view at the top.
            _scroll.CleanChilds();
            _scroll.ResetPosition(new UnityEngine.Vector2());

            RankV = _scroll.AddChild(new AllianceRoleListControl(Braredex.Vikings.Server.API.AllianceMemberRoleType.RankV));
            RankIV = _scroll.AddChild(new AllianceRoleListControl(Braredex.Vikings.Server.API.AllianceMemberRoleType.RankIV));
            RankIII = _scroll.AddChild(new AllianceRoleListControl(Braredex.Vikings.Server.API.AllianceMemberRoleType.RankIII));
            RankII = _scroll.AddChild(new AllianceRoleListControl(Braredex.Vikings.Server.API.AllianceMemberRoleType.RankII));
            RankI = _scroll.AddChild(new AllianceRoleListControl(Braredex.Vikings.Server.API.AllianceMemberRoleType.RankI));
            // A member whose role is none of the five ranks matches no case and is not shown.
            for (int i = 0; i < _members.Count; i++)
            {
                switch(_members[i].Role)
                {
                    case Braredex.Vikings.Server.API.AllianceMemberRoleType.RankV:
                        RankV.AddChild(new AllianceMemberInfoControl(_members[i], true));
                        break;
                    case Braredex.Vikings.Server.API.AllianceMemberRoleType.RankIV:
                        RankIV.AddChild(new AllianceMemberInfoControl(_members[i], true));
                        break;
                    case Braredex.Vikings.Server.API.AllianceMemberRoleType.RankIII:
                        RankIII.AddChild(new AllianceMemberInfoControl(_members[i], true));
                        break;
                    case Braredex.Vikings.Server.API.AllianceMemberRoleType.RankII:
                        RankII.AddChild(new AllianceMemberInfoControl(_members[i], true));
                        break;
                    case Braredex.Vikings.Server.API.AllianceMemberRoleType.RankI:
                        RankI.AddChild(new AllianceMemberInfoControl(_members[i], true));
                        break;
                }
            }

            // Each group is updated before its ChildCount is read for visibility.
            RankV.Update();
            RankIV.Update();
            RankIII.Update();
            RankII.Update();
            RankI.Update();

            // A rank with no members is hidden instead of showing an empty heading.
            RankV.Visible = RankV.ChildCount > 0;
            RankIV.Visible = RankIV.ChildCount > 0;
            RankIII.Visible = RankIII.ChildCount > 0;
            RankII.Visible = RankII.ChildCount > 0;
            RankI.Visible = RankI.ChildCount > 0;
            
            _scroll.Update();
            Update();
        }
    }
