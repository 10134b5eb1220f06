/*
 * Keeps the user's VIP state in step with server pushes. The constructor subscribes to the
 * server's VIP status change event. The handler copies the new status, points and status type onto
 * User, starts a timer for an active status, raises Changed and may open the new-level dialog.
 * statusTime reads the stored status back from User.
 */
using Data;

public class VipStatusManager : BaseManager
{
    public VipStatusManager()
    {
        Core.Server.VipStatus.Changed += VipStatusChangedHandler;
    }

    #region Events

    public event ParameterHandler<VipStatusData> Changed;

    #endregion

    #region Properties

    public VipStatusData statusTime
    {
        get { return User.VipStatusData; }
    }

    #endregion

    #region Methods

    #region Messages handlers

    private void VipStatusChangedHandler(UpdateTypes type, VipStatusEventData data)
    {
        // A delete comes with no event data, and an add may come without its status object: with
        // no status to apply, the user's VIP fields stay as they are and no listener is told.
        if (data == null || data.VipStatusData == null)
        {
            return;
        }

        // Only an update can count as a new level, and the comparison must run before the next
        // lines overwrite User.VipStatusData; for example, stored Id 3 and incoming Id 4 give a
        // new level.
        bool isNewLevel = false;

        if (type == UpdateTypes.Update)
        {
            isNewLevel = User.VipStatusData.Id < data.VipStatusData.Id;
        }

        User.VipStatusData = data.VipStatusData;
        User.VipPoints = data.VipStatusData.Points;
        User.VipStatus = (VipStatusType)data.VipStatusData.Status;

        // Only an active status gets a timer.
        if (User.VipStatus == VipStatusType.Active)
        {
            AddTimer(User.VipStatusData);
        }

        if (Changed != null)
        {
            Changed(data.VipStatusData);
        }

        if (isNewLevel)
        {
            CreateDialog();
        }
        else
        {
            // Without a new level, the dialog still opens while the tutorial is active.
            if(TutorialManager.Instance.IsTutorialActive)
            {
                CreateDialog();
            }
        }
    }

    #endregion

    #region Support

    /// <summary>
    /// Plays the level-up sound, then opens the new-level dialog with its animation flag set.
    /// </summary>
    private void CreateDialog()
    {
        SoundManager.Instance.PlaySoundByName("level_up");
        PanelData panelData = new PanelData();
        panelData.Set("isAnimation", true);
        PanelManager.Instance.OpenPanel(typeof(VipAccountNewLevelDialog), panelData, -1);
    }

    #endregion

    #endregion
}
