using Braredex.Vikings.Server.API;
using Braredex.Vikings.Server.API.Dictionary;
using UnityEngine;

public class TutorialStage
{
    /// <summary>
    /// Default value for base stage class.
    /// </summary>
    public virtual int QuestId { get { return -1; } }

    public virtual bool IsTaskInProgress { get { return false; }}

    /// <summary>
    /// Method what calls when stage is reached and quest is active and hasn't been started.
    /// </summary>
    public virtual void StartTaskSteps()
    {
        InitStep();
    }

    /// <summary>
    /// Method what calls when stage is reached and quest is active and has been started.
    /// </summary>
    public virtual void StartTaskInProgressSteps()
    {
        InitStep();
    }

    /// <summary>
    /// Method what calls when stage is reached and quest is completed and has not been closed.
    /// </summary>
    public virtual void StartRewardSteps()
    {
        InitStep();
    }

    /// <summary>
    /// When we really need to go to straight to next Stage
    /// </summary>
    public virtual void Finish()
    {
        TutorialManager.Instance.NextStage();
    }

    private void InitStep()
    {
        TutorialScreenManager.Show(TutorialScreenManager.ShadedTutorialScreen);
    }

    /// <summary>
    /// Returns true when this stage has taken over the screen, which stops the manager's walk; a
    /// closed or unknown status lets the walk move on.
    /// </summary>
    public virtual bool CheckAndRun()
    {
        var status = Core.Game.User.Quests.GetQuestStatus(QuestId);

        switch (status)
        {
            case QuestStatus.Active:
                if (IsTaskInProgress)
                {
                    StartTaskInProgressSteps();
                }
                else
                {
                    StartTaskSteps();
                }
                return true;
            // A completed but not yet closed quest still holds the tutorial to show its reward
            // steps.
            case QuestStatus.Completed:
                StartRewardSteps();
                return true;
            case QuestStatus.Closed:
                return false;
            default:
                return false;
        }
    }

    public virtual bool Check()
    {
        // Any status other than Closed, including unknown, counts as the stage still pending.
        if (Core.Game.User.Quests.GetQuestStatus(QuestId) != QuestStatus.Closed)
        {
            return true;
        }
        return false;
    }
}
