/*
 * Builds the main menu as a grid of icon buttons, four per row. Each button pairs a localized
 * label with a sprite and an index, and clicks are routed by that index to the matching
 * PanelManager screen. The labels in CreateControls, the SPRITES array and the cases in
 * OnClickEvent are matched only by position, so an entry added or moved in one must be changed in
 * all three. Master closes every panel and makes Ngui.gui.Master visible.
 */
using System.Collections.Generic;
using UnityEngine;


public class MainMenuBlock : DynamicControl
{
    #region Fields

    /// <summary>
    /// MainMenuBlockItem loads each icon from "MainMenu/" plus the name. Entry i here belongs to
    /// label i and to click id i.
    /// </summary>
    private static readonly string[] SPRITES = new[]
    {
        "mainMenu_how_to_play",
        "mainMenu_pomosh",
        "mainMenu_settings",
        "mainMenu_user_profile",
        "mainMenu_movement",
        "mainMenu_investigations",
        "mainMenu_kuznica",
        "mainMenu_hero",
        "mainMenu_chernii_spisok",
        "mainMenu_landmarks",
        "mainMenu_facebook",
        "mainMenu_navigator",
        "mainMenu_tasks",
        "mainMenu_ob_igre",
        "mainMenu_googlePlayServices"
    };

    #endregion

    #region Constructors

    public MainMenuBlock()
        : base("MainMenu/MainMenuContent") { }

    #endregion

    #region Properties

    protected override Transform ContentTransform
    {
        get { return Instance ? Instance.transform.Find("content") : null; }
    }

    public override Point PreferableSize
    {
        get
        {
            Transform contentTransform = ContentTransform;

            // Before the prefab instance exists there is no content to measure, so a minimal 1 by
            // 1 size is returned.
            if (!contentTransform)
                return new Point(1, 1);

            Bounds contentWidgetBounds = NGUIMath.CalculateRelativeWidgetBounds(contentTransform);
            // Width is 0 and height is the content's widget bounds plus 145, e.g. bounds 412.6
            // high give 413 + 145 = 558.
            return new Point(0, Mathf.RoundToInt(contentWidgetBounds.size.y) + 145);
        }
    }

    #endregion

    protected override void CreateControls()
    {
        base.CreateControls();

        string[] texts = new string[15]
        {
            Language.Menu_Dialog.HowToPlay, Language.Menu_Dialog.Help, Language.Menu_Dialog.Settings,
            Language.Menu_Dialog.PlayerProfile, Language.Menu_Dialog.Marches, Language.Menu_Dialog.Research,
            Language.Menu_Dialog.Craft, Language.Menu_Dialog.Hero, Language.Menu_Dialog.Blacklist,
            Language.Menu_Dialog.Bookmarks, Language.Menu_Dialog.FBConnect, Language.Menu_Dialog.Navigation,
            Language.Menu_Dialog.Tasks, Language.Menu_Dialog.AboutGame, Language.GooglePlay_Dialog.MenuNameIcon
        };

        int textsLenght = texts.Length;
        int textId = 0;
        // With 15 labels, rowsCount = 15 / 4 = 3, so four rows are built and the last holds 15 % 4
        // = 3 items. When the count is a multiple of four, the last row is added with no items.
        int rowsCount = textsLenght / 4;
        for (int rowIndex = 0; rowIndex < rowsCount + 1; rowIndex++)
        {
            DynamicControl row = AddChild(new HorizontalLayout(HorizontalAnchor.Left));
            // This 40 by 10 spacer is added to the block itself rather than to the row, so it
            // separates consecutive rows.
            AddChild(new SpacingControl(40, 10));
            int row_size = rowIndex == rowsCount ? textsLenght % 4 : 4;

            for (int blockIndex = 0; blockIndex < row_size; blockIndex++)
            {
                MainMenuBlockItem block = new MainMenuBlockItem(textId, texts[textId], SPRITES[textId]);

                row.AddChild(block);
                block.OnClickEvent += OnClickEvent;

                // Spacers go only between items, never after the last item in a row.
                if (blockIndex < row_size - 1)
                {
                    row.AddChild(new SpacingControl(8, 2));
                }

                // textId keeps counting across rows, so it is the overall index into texts and
                // SPRITES and the id passed to the click handler.
                ++textId;
            }
        }
    }

    private void OnClickEvent(int id)
    {
        SoundManager.Instance.PlaySoundByName("click_base");

        switch (id)
        {
            case 2:
                PanelManager.ShowSettings();
                break;
            case 9:
                PanelManager.OpenBookmarksPanel(false);
                break;
            case 8:
                PanelManager.OpenBlackList();
                break;
            case 13:
                PanelManager.OpenAboutGame();
                break;
            case 0:
                PanelManager.OpenHelpBrowserDialog();
                break;
            case 3:
                PanelManager.OpenPlayerProfile();
                break;
            case 4:
                PanelManager.OpenMarchPanel();
                break;
            case 5:
                PanelManager.OpenResearches(Core.Game.User.CurrentCityId, Braredex.Vikings.Server.API.Dictionary.ResearchType.None);
                break;
            case 6:
                PanelManager.OpenCraft();
                break;
            case 11:
                PanelManager.OpenNavigation();
                break;
            case 12:
                PanelManager.OpenTasksPanel();
                break;
            case 7:
                PanelManager.OpenHeroPanel();
                break;
            case 1:
                PanelManager.OpenHelpDialog();
                break;
            case 10:
                PanelManager.OpenFacebookDialog();
                break;
            case 14:
                PanelManager.OpenGoogleSignIn();
                break;
            // Ids without a case are only logged.
            default:
                Debug.Log(id);
                break;
        }
    }

    public void Master()
    {
        PanelManager.CloseAll();
        Ngui.gui.Master.Visible = true;
    }
}
