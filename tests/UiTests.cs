using System;
using System.Collections.Generic;
using Server;
using Braredex.Vikings.Server.API.Dictionary;
using GameServer;
using Xunit;
using static Start;

/// <summary>
/// The UI shell's jobs from the program's start: the main screen's top panel, the main menu and the
/// panel stack, alert dialogs, the waiting indicator, server warnings and errors, lists and tabs,
/// and the texts of the chosen language.
/// </summary>
public class UiTests
{
    private static void Game(Action<GameServer.Server> body)
    {
        var server = Start.Game(60);
        try
        {
            body(server);
        }
        finally
        {
            server.Stop();
        }
    }

    [Fact]
    public void TopPanelShowsTheUsersStateAndFollowsAServerPush()
    {
        Game(server =>
        {
            var user = Core.Game.User;
            var up = Ngui.gui.UpPanel;
            var resources = Ngui.gui.ResourcesPanel;
            Assert.True(Wait(() => up.PlayerRatingValue == "200"));
            Assert.Equal(user.CurrentCity.Hero.Level.ToString(), up.PlayerLevelValue);
            Assert.Equal(Helper.ConvertIntNumberToString(DataHelper.GetResourceCount(ResourceType.Wood, 0)), Strip(resources.Wood));
            Assert.Equal(Helper.ConvertIntNumberToString(user.Money), resources.Donate);

            // The server pushes pwr.upd and rss.upd on its own. ServerController dispatches each message by
            // its code to the listeners registered for that code, in the order they were added: first the
            // plugin's own (UserPlugin for pwr.upd, CityPlugin for rss.upd), then the one added here. The
            // plugins turn the messages into their events, which reach the managers, User and the panels.
            var dispatched = new List<string>();
            Core.Server.AddServerEventListener("pwr.upd", data => dispatched.Add("pwr.upd " + data.GetInt("v") + ", user's power " + user.Power));
            Core.Server.AddServerEventListener("rss.upd", data => dispatched.Add("rss.upd city " + data.GetInt("cid")));
            int pluginPower = -1;
            int pluginWood = -1;
            Core.Server.User.PowerChanged += (v, qp) => pluginPower = v;
            Core.Server.City.CityResourceChanged += data => pluginWood = (int)data.Resources[ResourceType.Wood].Value;
            int wood = DataHelper.GetResourceCount(ResourceType.Wood, 0);
            user.Power = 0;
            Pushes.Power(server, user.Id);
            Pushes.Resource(server, user.Id, (int)ResourceType.Wood, 100000);

            Assert.True(Wait(() => dispatched.Count == 2));
            Assert.Equal(new[] { "pwr.upd 200, user's power 200", "rss.upd city " + user.CurrentCityId }, dispatched);
            Assert.Equal(200, pluginPower);
            Assert.True(pluginWood >= wood + 100000);
            Assert.Equal(200, user.Power);
            Assert.Equal("200", up.PlayerRatingValue);
            Assert.True(DataHelper.GetResourceCount(ResourceType.Wood, 0) >= wood + 100000);
            Assert.Equal(Helper.ConvertIntNumberToString(DataHelper.GetResourceCount(ResourceType.Wood, 0)), Strip(resources.Wood));
        });
    }

    [Fact]
    public void MainMenuOpensItsPanelsAndBackReturnsToTheMenu()
    {
        Game(server =>
        {
            // The bottom panel's "more" button.
            Ngui.gui.BottomPanel.MoreBtnClicked();
            var menu = Opened<MainMenuPanel>();
            Assert.Equal(Language.BottomPanel.Menu, menu.Caption);
            var tiles = All<MainMenuBlockItem>(menu);
            Assert.Equal(15, tiles.Count);
            Assert.Equal(Language.Menu_Dialog.Settings, tiles[2].Label);

            // Each tile, in the order of the menu, and the panel it opens over the menu.
            var panels = new[]
            {
                typeof(HelpBrowserPanel), typeof(HelpPanel), typeof(SettingsPanel), typeof(BuildingPanel), typeof(BuildingPanel),
                typeof(BuildingPanel), typeof(BuildingPanel), typeof(BuildingPanel), typeof(BlackListPanel), typeof(BookmarksPanel),
                typeof(FBConnectPanel), typeof(BuildingPanel), typeof(TasksPanel), typeof(AboutGamePanel), typeof(GoogleSignInPanel)
            };
            for (int id = 0; id < panels.Length; id++)
            {
                All<MainMenuBlockItem>(PanelManager.Instance.ActivePanel)[id].ClickHandler();
                Assert.True(Wait(() => PanelManager.Instance.ActivePanel.GetType() == panels[id] && !PanelManager.Instance.IsPanelOpening),
                    "tile " + id + " opened " + PanelManager.Instance.ActivePanel);
                Assert.Equal(2, PanelManager.Instance.PanelCount);
                Assert.Same(menu, PanelManager.Instance.GetPrevPanel());

                // Back (the caption's back button where the panel has one): the menu is shown again.
                var caption = PanelManager.Instance.ActivePanel as CaptionPanel;
                if (caption != null && caption.CaptionControl != null)
                    caption.CaptionControl.BackClick();
                else
                    PanelManager.Back();
                Assert.True(Wait(() => PanelManager.Instance.GetPanelsCount() == 1 && menu.IsCreated && menu.Visible), "back from tile " + id);
                Assert.Same(menu, PanelManager.Instance.ActivePanel);
            }

            // The caption's close button closes the whole stack.
            menu.CaptionControl.CloseClick();
            Assert.True(Wait(() => PanelManager.Instance.GetPanelsCount() == 0));
            Assert.False(PanelManager.Instance.IsAnyPanelVisible);
        });
    }

    [Fact]
    public void ListScrollsByDragWithinItsBoundsAndShowsItsScrollBar()
    {
        Game(server =>
        {
            PanelManager.ShowMainMenu();
            var scroll = Find<Scroll>(Opened<MainMenuPanel>());
            var list = scroll.Instance.GetComponentInChildren<UIListBox>();
            var bar = scroll.Instance.transform.Find("scrollBar/container").GetComponent<UIWidget>();
            Start.Run(0.3);
            // The menu's rows are taller than the list's view: it can scroll.
            Assert.True(scroll.MaxScrollAbsolutePosition > 0);
            Assert.Equal(0, scroll.ScrollAbsolutePosition);
            Assert.Equal(0f, bar.alpha);

            // A drag upwards scrolls down and shows the bar.
            list.OnDrag(new UnityEngine.Vector2(0, 100));
            Assert.True(Wait(() => bar.alpha == 1f));
            Assert.True(scroll.ScrollAbsolutePosition > 0);

            // Dragging on past either end stops at that end.
            for (int i = 0; i < 20; i++)
            {
                list.OnDrag(new UnityEngine.Vector2(0, 100));
                Start.Run(0.05);
            }
            Assert.True(Wait(() => scroll.ScrollAbsolutePosition == scroll.MaxScrollAbsolutePosition), scroll.ScrollAbsolutePosition + " of " + scroll.MaxScrollAbsolutePosition);
            for (int i = 0; i < 20; i++)
            {
                list.OnDrag(new UnityEngine.Vector2(0, -100));
                Start.Run(0.05);
            }
            Assert.True(Wait(() => scroll.ScrollAbsolutePosition == 0), scroll.ScrollAbsolutePosition + " of " + scroll.MaxScrollAbsolutePosition);
        });
    }

    [Fact]
    public void BlacklistFillsFromItsSourceSelectsAndConfirmsTheUnblock()
    {
        Game(server =>
        {
            const int neighbour = 1001;
            Core.Server.BlackList.AddBlackuser(neighbour, "Sigrid", "noisy", string.Empty);
            Assert.True(Wait(() => Core.Game.User.BlacklistUsers.ContainsKey(neighbour)));

            PanelManager.OpenBlackList();
            var panel = Opened<BlackListPanel>();
            var rows = All<BlackListItemControl>(panel);
            Assert.Single(rows);
            Assert.Equal("Sigrid", rows[0].UserName);
            Assert.Equal("noisy", rows[0].Comment);
            var bottom = Find<BlackListBottomControl>(panel);
            Assert.False(bottom.IsVisible);

            // Checking a row selects it and shows the bottom bar with the count.
            rows[0].CheckClick();
            Assert.True(rows[0].IsChecked);
            Assert.True(bottom.IsVisible);
            Assert.Equal(1, bottom.CurrentSelectedCount);

            // Unblock asks first: a confirm dialog with its texts and both buttons.
            bottom.UnblockClick();
            var alert = Opened<AlertDialog>();
            var content = Find<AlertContentElements>(alert);
            Assert.Equal(Language.Common.DeblockChosen, Find<DialogCaptionControl>(alert).Text);
            Assert.Equal("[DCA563]" + Language.Message.YouSureYouWantToDeblockSelectedContacts + "[-]", content.InformationText);
            Assert.Equal(Language.Common.Yes, content.YesButtonText);
            Assert.Equal(Language.Common.Noo, content.NoButtonText);
            Assert.True(content.NoButtonVisible);

            // Yes runs the given action: the command goes out through BlackListPlugin and the list empties.
            content.YesClick();
            Assert.True(Wait(() => !Core.Game.User.BlacklistUsers.ContainsKey(neighbour)));
            Assert.True(Wait(() => PanelManager.Instance.ActivePanel == panel && All<BlackListItemControl>(panel).Count == 0));
            Assert.NotNull(Find<NoBlock>(panel));
        });
    }

    [Fact]
    public void NoOfAConfirmDialogRunsItsOwnActionAndYesIsNotRun()
    {
        Game(server =>
        {
            bool yes = false;
            PanelManager.OpenAlertDialog(string.Empty, "text", () => yes = true, null, PanelManager.Back);
            var alert = Opened<AlertDialog>();
            var content = Find<AlertContentElements>(alert);
            // An empty caption falls back to Attention; texts not given are Yes and No.
            Assert.Equal(Language.Message.Attention, Find<DialogCaptionControl>(alert).Text);
            Assert.Equal(Language.Common.Yes, content.YesButtonText);
            Assert.Equal(Language.Common.Noo, content.NoButtonText);
            content.NoClick();
            Assert.True(Wait(() => PanelManager.Instance.GetPanelsCount() == 0));
            Assert.False(yes);

            // An alert without a No action shows only its centred Yes button.
            PanelManager.OpenWarningDialog("careful");
            content = Find<AlertContentElements>(Opened<AlertDialog>());
            Assert.False(content.NoButtonVisible);
            Assert.Equal(Language.Common.Close, content.YesButtonText);
        });
    }

    [Fact]
    public void RatingWaitsForItsReplyWithTheWaitingIndicator()
    {
        Game(server =>
        {
            var user = Core.Game.User;
            var waiting = Ngui.gui.Waiting;
            // The server asks for a rating: usr.rtu reaches UserPlugin, UserManager opens the dialog.
            Pushes.RateUsRequest(server, user.Id, 3);
            var content = Find<RateUsContent>(Opened<RateUsDialog>());

            content.StarClick(4);
            content.RateClick();
            // act.rtu is sent with SendAndWait: the indicator shows until its echo comes back.
            Assert.True(BasePlugin.IsWaitCommand);
            Assert.Equal("act.rtu", BasePlugin.WaitingCommand);
            Assert.True(waiting.Visible);
            Assert.True(Wait(() => !BasePlugin.IsWaitCommand));
            Assert.False(waiting.Visible);
            Assert.Equal(new[] { 4 }, Pushes.Ratings(server, user.Id));
            Assert.Equal(0, PanelManager.Instance.GetPanelsCount());
        });
    }

    [Fact]
    public void CommandSentWhileAnotherWaitsGoesOutAfterTheReply()
    {
        Game(server =>
        {
            var waits = new List<string>();
            BasePlugin.Waiting += (command, type, error) => waits.Add(command + " " + type);
            Pushes.RateUsRequest(server, Core.Game.User.Id, 3);
            var content = Find<RateUsContent>(Opened<RateUsDialog>());
            content.StarClick(5);
            content.RateClick();
            // A second awaited command queues behind the first and is sent once its reply is in.
            Core.Server.BlackList.AddBlackuser(1001, "Sigrid", string.Empty, string.Empty);
            Assert.Equal("act.rtu", BasePlugin.WaitingCommand);

            Assert.True(Wait(() => Core.Game.User.BlacklistUsers.ContainsKey(1001) && !BasePlugin.IsWaitCommand));
            Assert.Equal(new[] { "act.rtu Start", "act.rtu Stop", "act.bla Start", "act.bla Stop" }, waits);
            Assert.False(Ngui.gui.Waiting.Visible);
            Assert.Equal(new[] { 5 }, Pushes.Ratings(server, Core.Game.User.Id));
        });
    }

    [Fact]
    public void ServerWarningOpensTheWarningDialogWithItsLocalizedText()
    {
        Game(server =>
        {
            var waits = new List<CommandWaitingType>();
            BasePlugin.Waiting += (command, type, error) => waits.Add(type);
            Pushes.RateUsRequest(server, Core.Game.User.Id, 3);
            var content = Find<RateUsContent>(Opened<RateUsDialog>());
            // A star count the server does not take: UserWarning.InvalidRatingInRateUs (1076).
            content.StarClick(7);
            content.RateClick();

            var alert = Opened<AlertDialog>();
            Assert.Equal(Language.Message.Attention, Find<DialogCaptionControl>(alert).Text);
            Assert.Equal("[DCA563]" + (string)Language.Message.Warnings[76] + "[-]", Find<AlertContentElements>(alert).InformationText);
            Assert.Equal("[DCA563]This rating is not valid.[-]", Find<AlertContentElements>(alert).InformationText);
            Assert.Equal(new[] { CommandWaitingType.Start, CommandWaitingType.Error }, waits);
            Assert.False(Ngui.gui.Waiting.Visible);
            Assert.True(Core.Game.IsStarted);
            Assert.Empty(Pushes.Ratings(server, Core.Game.User.Id));
        });
    }

    [Fact]
    public void ServerErrorEndsInTheGameErrorDialogWhoseRestartStartsAgain()
    {
        Game(server =>
        {
            // A rating the server never asked for: CommonError.Parameters (4).
            PanelManager.ShowRateUsDialog(2);
            var content = Find<RateUsContent>(Opened<RateUsDialog>());
            content.StarClick(5);
            content.RateClick();

            Assert.True(Wait(() => ConnectionErrorDialog.IsExist));
            Assert.False(Core.Game.IsStarted);
            var dialog = (ConnectionErrorDialog)PanelManager.Instance.ActivePanel;
            Assert.True(Wait(() => Find<ConnectionErrorContent>(dialog) != null && Find<ConnectionErrorContent>(dialog).ErrorCodeText != null));
            var error = Find<ConnectionErrorContent>(dialog);
            Assert.Equal(LanguageDefaults.Common.GameError, Find<DialogCaptionControl>(dialog).Text);
            Assert.Equal("Code of error Parameters", error.ErrorCodeText);
            Assert.Empty(Pushes.Ratings(server, 1));

            // Restart: the game starts again with no panel left open.
            error.RestartClick();
            Assert.True(Wait(() => Core.Game.IsStarted, 20));
            Assert.False(ConnectionErrorDialog.IsExist);
            Assert.Null(PanelManager.Instance.ActivePanel);
        });
    }

    [Fact]
    public void TabSwitchesItsContent()
    {
        Game(server =>
        {
            PanelManager.OpenTasksPanel();
            var panel = Opened<TasksPanel>();
            var tabs = Find<TabControl>(panel);
            Assert.Equal(3, tabs.TabsCount);
            Assert.Equal(0, tabs.SelectedIndex);
            Assert.Equal(Language.Tasks_Dialog.Tab_VIP, tabs.GetTabButton(2).Text);

            // A tab button's click selects its page: only that page shows.
            tabs.GetTabButton(2).Click();
            Assert.Equal(2, tabs.SelectedIndex);
            Assert.True(tabs.GetTab(2).IsCreated && tabs.GetTab(2).Visible);
            Assert.False(tabs.GetTab(0).Visible);
            Assert.True(tabs.GetTabButton(2).Selected);
            Assert.False(tabs.GetTabButton(0).Selected);
            Assert.Equal(2, panel.Data.Get<int>("taskTabIndex"));
        });
    }

    [Fact]
    public void ChosenLanguageGivesTheTextsAndAChangeUpdatesTheOpenScreens()
    {
        Game(server =>
        {
            var bottom = Ngui.gui.BottomPanel;
            Assert.Equal("en", LanguageInitializer.currentLang);
            Assert.Equal("Map", bottom.CityWorldBtnTitle);

            // Settings → change language → the language's tile → apply: German, then each other listed language.
            foreach (var (lang, map, caption, settings) in new[] { ("de", "Karte", "Menü", "Einstellungen"), ("fr", "Carte", "Menu", "Paramètres"),
                ("it", "Mappa", "Menu", "Impostazioni"), ("sp", "Mapa", "Menú", "Ajustes"), ("ru", "Карта", "Меню", "Настройки") })
            {
                PanelManager.ShowSettings();
                Find<SettingsControl>(Opened<SettingsPanel>()).ChangeLanguageClick();
                var tiles = All<AllianceLanguageSelectItem>(Opened<LanguageListDialog>());
                Assert.Equal(LanguageInitializer.knownLanguages.Length, tiles.Count);
                tiles.Find(t => t.Language == lang).ClickTile();
                var apply = Find<LanguageApplyContent>(Opened<LanguageApplyDialog>());
                Assert.Equal(Language.Common.Restart, apply.ApplyCaption);
                apply.ClickApply();

                // The game starts again in the chosen language; the bottom panel, open all along, follows.
                Assert.True(Wait(() => !Core.Game.IsStarted, 10));
                Assert.True(Wait(() => Core.Game.IsStarted, 60), "the game did not start again");
                Assert.Equal(lang, LanguageInitializer.currentLang);
                Assert.Equal(lang, UnityEngine.PlayerPrefs.GetString("Lang", string.Empty));
                Assert.Equal(map, bottom.CityWorldBtnTitle);

                bottom.MoreBtnClicked();
                var menu = Opened<MainMenuPanel>();
                Assert.Equal(caption, menu.Caption);
                Assert.Equal(settings, All<MainMenuBlockItem>(menu)[2].Label);
                PanelManager.CloseAll();
            }
        });
    }

    /// <summary>
    /// Runs frames until a panel of type T is the active, opened panel, and returns it.
    /// </summary>
    private static T Opened<T>() where T : DynamicPanel
    {
        Assert.True(Wait(() => PanelManager.Instance.ActivePanel is T && !PanelManager.Instance.IsPanelOpening && PanelManager.Instance.ActivePanel.Visible),
            typeof(T).Name + " did not open, active: " + PanelManager.Instance.ActivePanel);
        return (T)PanelManager.Instance.ActivePanel;
    }

    /// <summary>
    /// A resource text without its colour markup ("[92907B]…[-]").
    /// </summary>
    private static string Strip(string text)
    {
        return text.Substring(text.IndexOf(']') + 1).Replace("[-]", string.Empty);
    }
}
