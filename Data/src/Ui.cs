/*
 * Creates the game's UI panels and widgets once and exposes each through a property. Fifteen of
 * them are also registered in ControlList so they can be hidden together and initialized in order.
 * Init is a coroutine that spreads initialization over several frames. ResourcesPanel, LeftPanel
 * and BoostButton are initialized first and separately. They are not in ControlList, so
 * CloseAllWindow leaves them alone. OpenPanelsList is a separate set that CloseAllOpenedPanels
 * hides; this class never adds to it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;




public class Ui : EZData.Context
{
    public readonly List<Control> ControlList = new List<Control>();
    /// <summary>
    /// CloseAllOpenedPanels hides only what is in this list. Nothing in this class adds to it.
    /// </summary>
    public readonly List<Control> OpenPanelsList = new List<Control>();
    public Ui()
    {
        Common = new CommonPanel();
        BottomPanel = new BottomPanel();
        UpPanel = new UpPanel();
        ResourcesPanel = new ResourcesPanel();
        NotificationsWidget = new NotificationsWidget();
        BankPanelHelper = new BankPanelHelper();
        BookmarksPanel = new BookmarksPanel();
        ItemsPanel = new ItemsPanel();
        TrainPanel = new TrainPanel();
        LoadScreenPanel = new LoadScreenPanel();
        // The load screen is visible from construction, before Init runs.
        LoadScreenPanel.Visible = true;
        // Resources is a separate ResourcesPanel instance from the ResourcesPanel property.
        Resources = new ResourcesPanel();
        ProgressWidget = new ProgressWidget();
        Waiting = new WaitingPanel();
        NewHeroLevel = new NewHeroLevelPanel();
        Master = new MasterWidget();
        LeftPanel = new LeftPanel();
        BoostButton = new BoostButton();
        ForeignMarchButton = new ForeignMarchButton();
        AllianceHelpButton = new AllianceHelpButton();
        InputBlockerPanel = new InputBlockerPanel();
        // The order of these adds is the order in which Init initializes the controls.
        ControlList.Add(InputBlockerPanel);
        ControlList.Add(UpPanel);
        ControlList.Add(BottomPanel);
        ControlList.Add(Common);
        ControlList.Add(NotificationsWidget);
        ControlList.Add(BankPanelHelper);
        ControlList.Add(ItemsPanel);
        ControlList.Add(TrainPanel);
        ControlList.Add(LoadScreenPanel);
        ControlList.Add(ProgressWidget);
        ControlList.Add(Waiting);
        ControlList.Add(Master);
        ControlList.Add(NewHeroLevel);
        ControlList.Add(ForeignMarchButton);
        ControlList.Add(AllianceHelpButton);
    }

    public CommonPanel Common { get; private set; }
    public ResourcesPanel ResourcesPanel { get; private set; }
    public UpPanel UpPanel { get; private set; }
    public BottomPanel BottomPanel { get; private set; }
    public NotificationsWidget NotificationsWidget { get; private set; }
    public BookmarksPanel BookmarksPanel { get; private set; }
    public ItemsPanel ItemsPanel { get; private set; }
    public TrainPanel TrainPanel { get; private set; }
    public LoadScreenPanel LoadScreenPanel { get; private set; }
    public ResourcesPanel Resources { get; private set; }
    public ProgressWidget ProgressWidget { get; private set; }
    public WaitingPanel Waiting { get; private set; }
    public MasterWidget Master { get; private set; }
    public LeftPanel LeftPanel { get; private set; }
    public BoostButton BoostButton { get; private set; }
    public ForeignMarchButton ForeignMarchButton { get; private set; }
    public AllianceHelpButton AllianceHelpButton { get; private set; }
    public NewHeroLevelPanel NewHeroLevel { get; private set; }
    public InputBlockerPanel InputBlockerPanel { get; private set; }
    public BankPanelHelper BankPanelHelper { get; private set; }
    

    public void CloseAllWindow()
    {
        for (int i = 0; i < ControlList.Count; ++i)
        {
            // Controls are only hidden here; they stay in the list.
            ControlList[i].Visible = false;
        }
    }

    public void CloseAllOpenedPanels()
    {
        for (int i = 0; i < OpenPanelsList.Count; ++i)
        {
            OpenPanelsList[i].Visible = false;
        }
    }

    public IEnumerator Init()
    {
        ResourcesPanel.Init();
        // Each yield return null pauses the coroutine until the next frame.
        yield return null;
        LeftPanel.Init();
        yield return null;
        BoostButton.Init();
        yield return null;
        for (int i = 0; i < ControlList.Count; i++)
        {
            Control control = ControlList[i];
            control.Init();
            // This yields after indices 0, 3, 6, 9 and 12. With fifteen controls that adds five
            // frames, and the first pause comes right after the first control.
            if (i % 3 == 0)
            {
                yield return null;
            }
        }

        // NewHeroLevel is hidden only after its own Init has run inside the loop.
        NewHeroLevel.Visible = false;
    }
}
