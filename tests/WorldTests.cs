using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Sockets;
using System.Text;
using System.Text.Json.Nodes;
using Braredex.Vikings.Server.API;
using Braredex.Vikings.Server.API.Dictionary;
using Xunit;
using static Start;

/// <summary>
/// The world's jobs from the program's start: the kingdom map, marches, bookmarks, assaults, wonders and
/// other players.
/// </summary>
public class WorldTests
{
    private static readonly Point MyCity = new Point(120, 240, 1);
    private static readonly Point Wood = new Point(121, 244, 1);
    private static readonly Point EnemyCity = new Point(122, 240, 1);
    private static readonly Point Wonder = new Point(256, 512, 1);

    private static CityData City
    {
        get { return Core.Game.User.CurrentCity; }
    }

    /// <summary>
    /// The text of the alert dialog that opens next.
    /// </summary>
    private static string Alert()
    {
        return Opened<AlertDialog>().Data.Get<string>("text");
    }

    private static int Units()
    {
        int count = 0;
        foreach (var u in City.Units.Values)
            count += u.Count;
        return count;
    }

    /// <summary>
    /// Sends a march of every unit at the point as the location's (or the wonder's) dialog button and the
    /// send panel do, without the hero; returns the march once the server has it on its way.
    /// </summary>
    private static Data.MarchData SendMarch(Point target, Action<CompactDialog> click)
    {
        Core.Game.KingdomManager.LocationClicked(target);
        click(Opened<CompactDialog>());
        var send = Find<WorldSendBlock>(Opened<WorldSendUnitsPanel>());
        send.ChooseAllClick();
        send.SendClick();
        // Without the hero the panel asks whether to send him: no.
        Wait(() => City.March.Count == 1 || PanelManager.Instance.ActivePanel is AlertDialog);
        if (PanelManager.Instance.ActivePanel is AlertDialog)
            Shown<AlertContentElements>().NoClick();
        Assert.True(Wait(() => City.March.Count == 1), "the march did not start");
        return System.Linq.Enumerable.First(City.March.Values);
    }

    /// <summary>
    /// The error id the server answers the command sent by the action with, as the plugins' wait sees it.
    /// </summary>
    private static int ErrorOf(Action send)
    {
        int error = 0;
        Parameter3Handler<string, CommandWaitingType, int> handler = (command, type, code) =>
        {
            if (type == CommandWaitingType.Error)
                error = code;
        };
        Server.BasePlugin.Waiting += handler;
        try
        {
            send();
            Assert.True(Wait(() => error != 0), "no error came");
        }
        finally
        {
            Server.BasePlugin.Waiting -= handler;
        }
        return error;
    }

    private static void Game(Action<GameServer.Server> body)
    {
        var server = Start.Game();
        try
        {
            body(server);
        }
        finally
        {
            server.Stop();
        }
    }

    /// <summary>
    /// The sector of the city (4 columns, 8 rows) asked for as the world map asks for the sectors it shows.
    /// </summary>
    private static void LoadSector()
    {
        Core.Game.KingdomManager.RequestKingdomSectorsFromServer(new List<Point> { new Point(30, 30, 1) });
        Assert.True(Wait(() => Core.Game.User.WorldLocations.ContainsKey(MyCity)), "the sector did not come");
        // The map's configs, as the world view preloads them before it shows a kingdom.
        Core.Game.StartCoroutine(KingdomHelper.PreloadResources());
        Assert.True(Wait(() => KingdomHelper.preloadedConfigs.ContainsKey(KingdomHelper.CONFIGS_PREFIX + "1")));
    }

    /// <summary>
    /// A second player on the game server stand-in, over its own socket: logs in as the client does
    /// (scl.atn, then usr.atn), sends commands and reads the events pushed to it.
    /// </summary>
    private sealed class OtherPlayer : IDisposable
    {
        private readonly TcpClient _client;
        private readonly NetworkStream _stream;
        public readonly List<JsonObject> Events = new List<JsonObject>();
        public int Id;

        public OtherPlayer(int port, string login)
        {
            _client = new TcpClient("127.0.0.1", port);
            _stream = _client.GetStream();
            var balancer = Send(new JsonObject { ["e"] = "scl.atn", ["lid"] = login }, "scl.atn");
            Id = (int)balancer["uid"];
            Send(new JsonObject { ["e"] = "usr.atn", ["uid"] = Id, ["tn"] = (string)balancer["tn"] }, "gam.stt");
        }

        /// <summary>
        /// Sends the command and reads until the event named 'until' comes; returns it.
        /// </summary>
        public JsonObject Send(JsonObject command, string until)
        {
            var payload = Encoding.UTF8.GetBytes(new JsonArray(command).ToJsonString());
            var frame = new byte[5 + payload.Length];
            frame[0] = 1;
            frame[1] = (byte)(payload.Length >> 24);
            frame[2] = (byte)(payload.Length >> 16);
            frame[3] = (byte)(payload.Length >> 8);
            frame[4] = (byte)payload.Length;
            Buffer.BlockCopy(payload, 0, frame, 5, payload.Length);
            _stream.Write(frame, 0, frame.Length);
            return Read(until);
        }

        /// <summary>
        /// Reads frames until an event named e comes (or one already read), within 10 s.
        /// </summary>
        public JsonObject Read(string e)
        {
            _client.ReceiveTimeout = 10000;
            while (true)
            {
                var found = Events.Find(o => (string)o["e"] == e || (string)o["e"] == "act.err");
                if (found != null)
                {
                    Events.Remove(found);
                    return found;
                }
                var header = ReadBytes(5);
                int length = (header[1] << 24) | (header[2] << 16) | (header[3] << 8) | header[4];
                foreach (var node in JsonNode.Parse(Encoding.UTF8.GetString(ReadBytes(length))).AsArray())
                    Events.Add(node.AsObject());
            }
        }

        private byte[] ReadBytes(int count)
        {
            var buffer = new byte[count];
            for (int read = 0; read < count;)
            {
                int n = _stream.Read(buffer, read, count - read);
                if (n <= 0)
                    throw new IOException("closed");
                read += n;
            }
            return buffer;
        }

        public void Dispose()
        {
            _client.Close();
        }
    }

    [Fact]
    public void WorldMapShowsTheLocationsOfTheVisibleSectorsAndTheirInfo()
    {
        Game(server =>
        {
            LoadSector();
            Assert.True(Wait(() => Core.Game.User.WorldLocations.ContainsKey(Wood)));
            Assert.Equal(LocationType.Wood, Core.Game.User.WorldLocations[Wood].Data.Type);
            // The kingdom list came with the user's state; the sector watched, another player's gathering
            // march taking the wood shows there.
            Assert.Equal("Midgard", Core.Game.KingdomManager.KingdomsById[1].Name);
            Core.Game.KingdomManager.SubscribeSectors(new List<Point> { new Point(30, 30, 1) });
            Assert.True(Wait(() => !Server.BasePlugin.IsWaitCommand));
            using (var enemy = new OtherPlayer(server.Port, "enemy"))
            {
                var unt = new JsonArray(new JsonObject { ["uid"] = (int)UnitId.Warrior1, ["c"] = 1 });
                var mrq = enemy.Send(new JsonObject { ["e"] = "act.mra", ["cid"] = 1, ["mid"] = (int)MarchType.Attack, ["x"] = Wood.X, ["y"] = Wood.Y, ["unt"] = unt }, "mrq.add");
                enemy.Send(new JsonObject { ["e"] = "act.mrs", ["cid"] = 1, ["mkk"] = (int)mrq["mrq"][0]["mkk"], ["iid"] = 130, ["m"] = true }, "act.mrs");
                Assert.True(Wait(() => Core.Game.User.WorldLocations[Wood].Data.User?.Id == enemy.Id), "the change did not come");
            }

            Core.Game.KingdomManager.LocationClicked(Wood);
            var dialog = Opened<WorldLocationDialog>();
            var info = Find<WorldLocationInfoBlock>(dialog);
            Assert.Equal(1, info.Level);
            Assert.Equal(Language.Locations_Dialog.WoodAmount, info.ResourcesText);
        });
    }

    [Fact]
    public void GoToCoordinatesShowsThePointOnTheWorldMap()
    {
        Game(server =>
        {
            Assert.True(Start.Shown());
            // A march on its way, so the world view draws it when it shows.
            Core.Server.March.Send(City.Id, MarchType.Attack, Wood, new Dictionary<UnitId, int> { { UnitId.Warrior1, 1 } }, false, false);
            Assert.True(Wait(() => City.March.Count == 1));
            // The map's layout, preloaded as an earlier visit leaves it (the view's own preload delivers it a frame
            // after the view reads it, and a missing one stays cached).
            KingdomHelper.ClearCache();
            Core.Game.StartCoroutine(KingdomHelper.PreloadResources());
            Assert.True(Wait(() => KingdomHelper.preloadedConfigs.ContainsKey(KingdomHelper.CONFIGS_PREFIX + "1")));
            // The world map from the bottom bar, at the city, then the up bar's go-to button.
            Ngui.gui.BottomPanel.CityWorldBtnClicked();
            Assert.True(Wait(() => ViewSwitcher.Instance.CurrentView is KingdomView_v2 && !ViewSwitcher.Instance.IsSwitching
                && KingdomView_v2.Instance.CurrentKingdomId == 1, 20), "the world map did not show");
            Assert.Equal(MyCity, KingdomView_v2.Instance.TargetLocationPoint);
            Ngui.gui.UpPanel.ShowGoToPositionDialog();
            Opened<GoToPositionDialog>();
            var block = Shown<GoToPositionBlock>();
            // Not a number: refused with an alert, the dialog stays.
            block.XInput = "x";
            block.YInput = "244";
            block.GoClick();
            Assert.Equal(Language.Bookmarks_Dialog.EnteredWrongCoordinates, Alert());
            PanelManager.Back();
            block = Shown<GoToPositionBlock>();
            block.XInput = " 121";
            block.YInput = "244 ";
            block.GoClick();
            Assert.True(Wait(() => Wood.Equals(KingdomView_v2.Instance.TargetLocationPoint)), "the map did not move");
            Assert.Equal(0, PanelManager.Instance.PanelCount);

            // The map asked for the sectors it shows and draws the march; the wood's cell, clicked, opens its dialog.
            Assert.True(Wait(() => Core.Game.User.WorldLocations.ContainsKey(Wood)), "the sectors did not come");
            var view = KingdomView_v2.Instance.MarchesContainer.GetComponentsInChildren<MarchView>();
            Assert.Equal(Wood, System.Linq.Enumerable.Single(view).marchData.EndPoint);
            var cell = System.Linq.Enumerable.Single(KingdomView_v2.Instance.ActiveBlocks[new Point(30, 30, 0)].Config, c => c.Index == new UnityEngine.Vector2(1, 4));
            Assert.Equal(Wood.X, cell.Location.Point.X);
            cell.Location.OnClick();
            Assert.Equal(Wood, Opened<WorldLocationDialog>().Data.WorldLocation.Point);

            // A city's name tag (as the map's pool makes it) whose owner changes alliance, and back, before the new
            // emblem comes shows the alliance he is in.
            var tag = UnityEngine.Object.Instantiate(UnityEngine.Resources.Load<UnityEngine.GameObject>("ViewPrefabs/GlobalMap/LocationUI/LocationUIName")).GetComponent<LocationUIName>();
            var owner = new Data.UserData(SimpleJson.JSON.Parse("{\"uid\":1001,\"fn\":\"Sigrid\"}"));
            var one = new Data.AllianceData(SimpleJson.JSON.Parse("{\"aid\":1,\"tg\":\"ONE\",\"g\":\"0;0;0;0\"}"));
            var two = new Data.AllianceData(SimpleJson.JSON.Parse("{\"aid\":2,\"tg\":\"TWO\",\"g\":\"1;1;1;1\"}"));
            tag.Init(owner, one);
            Run(0.1);
            tag.Init(owner, two);
            tag.Init(owner, one);
            Run(0.1);
            Assert.Equal("icon1", tag.AllyDecor.mainTexture.name);
            Assert.Equal("form1_1", tag.AllyBack.mainTexture.name);
        });
    }

    [Fact]
    public void GoToCoordinatesFromTheCityShowsThePointInTheCitysKingdom()
    {
        Game(server =>
        {
            Assert.True(Start.Shown());
            Ngui.gui.UpPanel.ShowGoToPositionDialog();
            Opened<GoToPositionDialog>();
            var block = Shown<GoToPositionBlock>();
            block.XInput = "121";
            block.YInput = "244";
            block.GoClick();
            Assert.True(Wait(() => ViewSwitcher.Instance.CurrentView is KingdomView_v2 && !ViewSwitcher.Instance.IsSwitching
                && KingdomView_v2.Instance.CurrentKingdomId == 1, 20), "the world map did not show the city's kingdom");
            Assert.Equal(Wood, KingdomView_v2.Instance.TargetLocationPoint);
        });
    }

    [Fact]
    public void TheWorldMapOpenedBeforeItsLayoutIsLoadedDrawsTheKingdomsTiles()
    {
        Game(server =>
        {
            Assert.True(Start.Shown());
            // No map layout loaded yet, as on the first visit: the view's own preload brings it.
            KingdomHelper.ClearCache();
            Ngui.gui.BottomPanel.CityWorldBtnClicked();
            Assert.True(Wait(() => ViewSwitcher.Instance.CurrentView is KingdomView_v2 && !ViewSwitcher.Instance.IsSwitching
                && KingdomView_v2.Instance.CurrentKingdomId == 1, 20), "the world map did not show");
            Assert.True(Wait(() => KingdomView_v2.Instance.CurrentKingdomSkin != null), "the map's layout did not load");
            Assert.True(Wait(() => KingdomView_v2.Instance.ActiveBlocks.ContainsKey(new Point(30, 30, 0))));
            Assert.True(KingdomView_v2.Instance.ActiveBlocks[new Point(30, 30, 0)].ChildsTransform.gameObject.activeSelf);
        });
    }

    [Fact]
    public void TheKingdomsMapDrawsTheKingdomsAroundTheHomeKingdom()
    {
        Game(server =>
        {
            Assert.True(Start.Shown());
            // What the kingdoms map's scene gives it, as the program ships no view of it: the backdrop's sprites
            // and prefab, the kingdom marker's prefab (inactive, as a prefab is) and its label's.
            var kingdoms = (KingdomsView)ViewSwitcher.Instance.KingdomsView;
            for (int i = 0; i <= KingdomsView.SPRITE_TOP_2; i++)
                kingdoms.BackSprites.Add(UnityEngine.Resources.Load<UnityEngine.Sprite>("KingdomsBack" + i));
            kingdoms.KingdomsBackPrefab = new UnityEngine.GameObject("KingdomsBack");
            kingdoms.KingdomsBackPrefab.AddComponent<UnityEngine.SpriteRenderer>();
            var prefabs = new UnityEngine.GameObject("Prefabs");
            prefabs.SetActive(false);
            kingdoms.KingdomsInfoPrefab = new UnityEngine.GameObject("KingdomsInfo");
            kingdoms.KingdomsInfoPrefab.transform.parent = prefabs.transform;
            var wonder = new UnityEngine.GameObject("Wonder");
            wonder.transform.parent = kingdoms.KingdomsInfoPrefab.transform;
            kingdoms.KingdomsInfoPrefab.AddComponent<KingdomsInfoView>().Texture = wonder.AddComponent<UnityEngine.MeshRenderer>();
            UnityEngine.Resources.Load<UnityEngine.GameObject>("ViewPrefabs/KingdomsMap/KingdomUILabel").AddComponent<KingdomUILabel>();

            Ngui.gui.LeftPanel.OpenMap();
            Assert.True(Wait(() => ViewSwitcher.Instance.CurrentView is KingdomsView && !ViewSwitcher.Instance.IsSwitching, 20), "the kingdoms map did not show");
            // The screen change's clouds, closed over the city, open again over the kingdoms.
            Assert.True(Wait(() => Ngui.gui.Common.ChangeScreenState == 0), "the clouds stayed");
            // Midgard's marker (and the home kingdom's second one) shows its wonder, and the game goes on.
            Assert.True(Wait(() => kingdoms.gameObject.GetComponentsInChildren<KingdomsInfoView>().Length == 2), "the kingdoms were not drawn");
            var marker = kingdoms.gameObject.GetComponentsInChildren<KingdomsInfoView>()[0];
            Assert.Equal("wonder1_map", marker.Texture.sharedMaterial.mainTexture.name);
            Assert.True(Core.Game.IsStarted);
            // The camera comes to Midgard, at (0, 0): pixel (168, 232) of its 2048-pixel cell, from the cell's centre.
            Ngui.gui.UpPanel.HomeKingdom();
            Assert.Equal(168 / 2048f - 0.5f, CameraHelper.Instance.position.x, 4);
            Assert.Equal(0.5f - 232 / 2048f, CameraHelper.Instance.position.y, 4);
        });
    }

    [Fact]
    public void AttackAnotherPlayerSeenInHisWatchTowerThenCancelAndSpeedUpTheReturn()
    {
        Game(server =>
        {
            using (var enemy = new OtherPlayer(server.Port, "enemy"))
            {
                LoadSector();
                int units = Units();
                var march = SendMarch(EnemyCity, d => Find<WorldEnemyUserButtonBlock>(d).LeftClick());
                Assert.Equal(MarchType.Attack, march.Type);
                Assert.Equal(MarchDirection.Outbound, march.Direction);
                Assert.Equal(units, march.UnitCount);
                Assert.Equal(EnemyCity, march.Location.Point);
                Assert.True(Wait(() => Units() == 0));

                // The attacked player's watch tower gets the march.
                var seen = enemy.Read("min.add");
                Assert.Equal(Core.Game.User.Id, (int)seen["min"][0]["usr"]["uid"]);

                // The command centre's marches tab lists it.
                PanelManager.OpenMarchPanel();
                Opened<BuildingPanel>();
                var tab = Shown<CommandCenterMarchesContent>();
                Assert.True(Wait(() => All<CommandCenterMarchItem>(tab).Count == 1));
                var item = Find<CommandCenterMarchItem>(tab);
                Assert.Equal("icon_67_uspeshnaja_atack", item.CaptionSprite);
                // Its bar: an attack's red, running left to right while it goes out.
                Assert.Equal("red", item.ProgressSprite);
                Assert.True(Wait(() => item.ProgressSliderScale.x == 1));
                Assert.False(string.IsNullOrEmpty(item.Description));

                // Cancelled for money from the cancel dialog: it turns back and the watch tower loses it.
                int money = Core.Game.User.Money;
                MarchManager.CancelMarch(march);
                Opened<MarchCancelDialog>();
                Assert.Equal("red", Shown<MarchCancelStatusBlock>().ProgressSprite);
                Shown<MarchCancelCancelBlock>().BuyAndUse();
                Assert.True(Wait(() => City.March[march.Key].Direction == MarchDirection.Return));
                Assert.Equal(money - DataHelper.GetItemInfo(Vikings.Framework.Constants.MarchReturnItemId).RealMoney, Core.Game.User.Money);
                Assert.Equal(march.Key.ToString(), (string)enemy.Read("min.del")["mid"]);

                // Sped up with the march speed-up item: the troops are home at once.
                PanelManager.ShowMarchSpeedup(City.Id, march.Key);
                Opened<MarchSpeedupPanel>();
                Shown<ResourceItem>().Use();
                Assert.True(Wait(() => City.March.Count == 0 && Units() == units));
                Assert.False(Core.Game.User.Items.ContainsKey(130));
            }
        });
    }

    [Fact]
    public void ScoutAnotherPlayerWithTheHeroAndSeeTheMarchDetails()
    {
        Game(server =>
        {
            using (var enemy = new OtherPlayer(server.Port, "enemy"))
            {
                LoadSector();
                // No scouts yet: the spy button refuses.
                Core.Game.KingdomManager.LocationClicked(EnemyCity);
                Find<WorldEnemyUserButtonBlock>(Opened<WorldLocationDialog>()).RightClick();
                Assert.Equal(Language.Message.NoAvailableForces, Alert());
                PanelManager.CloseAll();
                Core.Server.Unit.Buy(City.Id, UnitId.Spy1, 5, ObtainType.Money);
                Assert.True(Wait(() => City.Units.ContainsKey(UnitId.Spy1) && !Server.BasePlugin.IsWaitCommand));

                // The spy button: only the scouts are offered; the hero at home goes along.
                Core.Game.KingdomManager.LocationClicked(EnemyCity);
                Find<WorldEnemyUserButtonBlock>(Opened<WorldLocationDialog>()).RightClick();
                var panel = Opened<WorldSendUnitsPanel>();
                var unit = System.Linq.Enumerable.Single(All<WorldSendUnitItem>(panel));
                Assert.Equal(UnitId.Spy1, unit.Unit.Id);
                var send = Find<WorldSendBlock>(panel);
                send.ChooseAllClick();
                // Plus at all 5 scouts reports no scout more, not even for a moment.
                var reported = new List<int>();
                unit.Changed += (id, count, capacity) => reported.Add(count);
                unit.PlusClick();
                Assert.DoesNotContain(reported, count => count > 0);
                Assert.Equal(5, unit.SelectedCount);
                send.SendClick();
                Assert.True(Wait(() => City.March.Count == 1));
                var march = System.Linq.Enumerable.Single(City.March.Values);
                Assert.Equal(MarchType.Spy, march.Type);
                Assert.Equal(5, march.UnitCount);
                Assert.True(march.HasHero);

                // Its details from the command centre's list: the march and its army.
                PanelManager.OpenMarchPanel();
                Opened<BuildingPanel>();
                Shown<CommandCenterMarchItem>().DetailsClick();
                Opened<CommandCenterMarchDetailPanel>();
                Assert.Equal("icon_70_spy_uspeshnij", Shown<MarchDetailsInfo>().CaptionSprite);
                Assert.Equal("violette", Shown<MarchDetailsInfo>().ProgressSprite);
                Assert.Matches(@"You sent espionage into city jarl \[\w+\]\[b\]Asgard\[/b\]", Shown<MarchDetailsInfo>().Description);
                Assert.Contains("5", Shown<MarchDetailsArmy>().UnitCount);
            }
        });
    }

    [Fact]
    public void GatherOnAResourceLocationAndReturnTheTroops()
    {
        Game(server =>
        {
            LoadSector();
            var march = SendMarch(Wood, d => Find<WorldGrabButtonBlock>(d).ButtonClick());
            Assert.Equal(MarchDirection.Outbound, march.Direction);

            // Sped up to the location: the troops gather there and the location shows them.
            Core.Server.March.Speedup(City.Id, march.Key, 130, true);
            Assert.True(Wait(() => City.March[march.Key].Direction == MarchDirection.Mining));
            Assert.True(Wait(() => Core.Game.User.WorldLocations[Wood].Data.User != null));
            Assert.Equal(Core.Game.User.Id, Core.Game.User.WorldLocations[Wood].Data.User.Id);

            // The location's dialog shows the gathering; its button, a cancel, opens the cancel dialog's return block.
            Core.Game.KingdomManager.LocationClicked(Wood);
            var dialog = Opened<WorldLocationDialog>();
            Assert.True(Find<WorldLocationMarchBlock>(dialog).Visible);
            var grab = Find<WorldGrabButtonBlock>(dialog);
            Assert.True(grab.Visible);
            Assert.Equal(Language.Common.Cancel, grab.Text);
            grab.ButtonClick();
            Opened<MarchCancelDialog>();
            var block = Shown<MarchCancelReturnBlock>();
            Assert.True(block.Visible);
            block.Click();
            Assert.True(Wait(() => City.March[march.Key].Direction == MarchDirection.Return));
            Assert.True(Wait(() => Core.Game.User.WorldLocations[Wood].Data.User == null));
        });
    }

    [Fact]
    public void MarchRulesRefuseNoUnitsAndWrongDirections()
    {
        Game(server =>
        {
            using (var enemy = new OtherPlayer(server.Port, "enemy"))
            {
                LoadSector();
                // No unit chosen: the send panel refuses before asking the server.
                Core.Game.KingdomManager.LocationClicked(EnemyCity);
                Find<WorldEnemyUserButtonBlock>(Opened<WorldLocationDialog>()).LeftClick();
                var send = Find<WorldSendBlock>(Opened<WorldSendUnitsPanel>());
                send.SendClick();
                Opened<AlertDialog>();
                Shown<AlertContentElements>().NoClick();
                Assert.Equal(string.Format(Language.Message.YouHaveToChooseAtLeast1Warrior), Alert());
                Assert.Empty(City.March);

                // The server refuses more units than the city has, and a return of a march on its way out.
                Assert.Equal((int)UserWarning.UnitNotEnough, ErrorOf(() => Core.Server.March.Send(City.Id, MarchType.Attack, EnemyCity,
                    new Dictionary<UnitId, int> { { UnitId.Warrior1, 1000 } }, false, false)));
                Assert.Empty(City.March);
                // The other player's attack shows in this player's watch tower.
                List<Data.EnemyMarchData> coming = null;
                Core.Game.MarchManager.EnemyMarchesChanged += (type, list) => coming = list;
                var sent = enemy.Send(new JsonObject { ["e"] = "act.mra", ["cid"] = 1, ["mid"] = (int)MarchType.Attack, ["x"] = MyCity.X, ["y"] = MyCity.Y,
                    ["h"] = "false", ["unt"] = new JsonArray(new JsonObject { ["uid"] = (int)UnitId.Warrior1, ["c"] = 1 }) }, "mrq.add");
                int key = (int)sent["mrq"][0]["mkk"];
                Assert.True(Wait(() => coming != null && coming.Count == 1));
                Assert.Equal(enemy.Id, coming[0].User.Id);
                Assert.Equal(MyCity.X, coming[0].EndPoint.X);
                Assert.Equal((int)UserWarning.MarchDirection, (int)enemy.Send(new JsonObject { ["e"] = "act.mrr", ["cid"] = 1, ["mkk"] = key }, "act.err")["eid"]);
                Assert.Equal((int)UserWarning.MarchQueueKey, (int)enemy.Send(new JsonObject { ["e"] = "act.mrc", ["cid"] = 1, ["mkk"] = key + 1000, ["m"] = "false" }, "act.err")["eid"]);
            }
        });
    }

    [Fact]
    public void ReinforceAndSupportAnotherPlayerWhoSendsTheReinforcementBackOrItIsCalledBack()
    {
        Game(server =>
        {
            using (var friend = new OtherPlayer(server.Port, "friend"))
            {
                LoadSector();
                int units = Units();
                Core.Server.March.Send(City.Id, MarchType.Reinforce, EnemyCity, new Dictionary<UnitId, int> { { UnitId.Warrior1, 5 } }, false, false);
                Assert.True(Wait(() => City.March.Count == 1));
                var march = System.Linq.Enumerable.First(City.March.Values);
                Core.Server.March.Speedup(City.Id, march.Key, 130, true);

                // Arrived: it stays there, a reinforcement this city sent, one the friend received.
                Assert.True(Wait(() => City.ReinforceMarch.Count == 1));
                Assert.Equal(MarchDirection.Stay, City.March[march.Key].Direction);
                var def = friend.Read("def.add");
                Assert.Equal(5, (int)def["def"][0]["unt"][0]["c"]);

                // The friend refuses it: the reinforcement ends and the march returns.
                friend.Send(new JsonObject { ["e"] = "act.dfr", ["cid"] = 1, ["dkk"] = march.Key }, "act.dfr");
                Assert.True(Wait(() => City.ReinforceMarch.Count == 0 && City.March[march.Key].Direction == MarchDirection.Return));

                // A second one is called back from the command centre's garrison: the friend loses it.
                Core.Server.March.Send(City.Id, MarchType.Reinforce, EnemyCity, new Dictionary<UnitId, int> { { UnitId.Warrior1, 3 } }, false, false);
                Assert.True(Wait(() => City.March.Count == 2));
                var second = System.Linq.Enumerable.Single(City.March.Values, m => m.Key != march.Key);
                Core.Server.March.Speedup(City.Id, second.Key, 130, true);
                Assert.True(Wait(() => City.ReinforceMarch.Count == 1 && !Server.BasePlugin.IsWaitCommand));
                PanelManager.OpenMarchPanel();
                Find<TabControl>(Opened<BuildingPanel>()).SetSelectedIndex(3, true);
                Assert.Equal("blue", Assert.Single(All<CommandCenterGarrisonMarchItem>(Shown<CommandCenterGarrisonContent>())).ProgressSprite);
                Shown<CommandCenterGarrisonReinforceItem>().DetailsClick();
                Find<ReinforceSendBackButton>(Opened<CommandCenterReinforceDetailPanel>()).Click();
                Yes();
                Assert.True(Wait(() => City.ReinforceMarch.Count == 0 && City.March[second.Key].Direction == MarchDirection.Return));
                friend.Read("def.del");
                PanelManager.CloseAll();

                // Resources sent as support reach the friend's city.
                var at = DateTime.Now;
                int wood = Count(ResourceType.Wood, at);
                Core.Server.March.SendSupport(City.Id, EnemyCity, new Dictionary<ResourceType, int> { { ResourceType.Wood, 500 } });
                Assert.True(Wait(() => City.March.Count == 3));
                Moved(ResourceType.Wood, wood, at, -500);

                // Too many resources are refused.
                Assert.Equal((int)UserWarning.ResourceNotEnough, ErrorOf(() => Core.Server.March.SendSupport(City.Id, EnemyCity,
                    new Dictionary<ResourceType, int> { { ResourceType.Wood, 1000000 } })));
            }
        });
    }

    [Fact]
    public void TheCommandCentresForcesTabShowsTheCitysUnitsAndAFriendsReinforcement()
    {
        Game(server =>
        {
            using (var friend = new OtherPlayer(server.Port, "friend"))
            {
                // The friend's 5 warriors reach the city at once with his march speed-up.
                var unt = new JsonArray(new JsonObject { ["uid"] = (int)UnitId.Warrior1, ["c"] = 5 });
                var mrq = friend.Send(new JsonObject { ["e"] = "act.mra", ["cid"] = 1, ["mid"] = (int)MarchType.Reinforce, ["x"] = MyCity.X, ["y"] = MyCity.Y, ["unt"] = unt }, "mrq.add");
                friend.Send(new JsonObject { ["e"] = "act.mrs", ["cid"] = 1, ["mkk"] = (int)mrq["mrq"][0]["mkk"], ["iid"] = 130, ["m"] = true }, "act.mrs");
                Assert.True(Wait(() => City.DefenceMarch.Count == 1));

                // The command centre's forces tab: the city's 20 warriors and 10 archers, then the friend's 5.
                PanelManager.OpenBuildingPanel(System.Linq.Enumerable.First(City.Buildings.Values, b => b.Id == 16), 1);
                var blocks = All<CommandCenterUnitsBlock>(Shown<CommandCenterUnitsContent>());
                Assert.Equal("30", blocks[0].UnitCountString);
                Assert.Equal(new[] { "x20", "x10" }, All<ArmyUnit>(blocks[0]).ConvertAll(u => u.Count));
                Assert.Equal("5", blocks[1].UnitCountString);
                Assert.Equal("x5", Find<ArmyUnit>(blocks[1]).Count);
            }
        });
    }

    [Fact]
    public void AnEmbassyBuiltFromTheStoreShowsAnAllysReinforcementAndSendsItBack()
    {
        Game(server =>
        {
            using (var astrid = new OtherPlayer(server.Port, "alliance.astrid"))
            {
                // A tap on a free place of the city opens its store, which offers the embassy and the manor;
                // the embassy is bought at once for its gold.
                CellView cell = null;
                Assert.True(Wait(() => (cell = Array.Find(UnityEngine.Object.FindObjectsOfType<CellView>(), c => c.PlacementId == 27)) != null));
                cell.OnClick();
                Opened<BuildingsStorePanel>();
                Start.Open<BuildingsStoreItem>(i => i.Building.Type == DictionaryInfo.BuildingType.Manor);
                Start.Open<BuildingsStoreItem>(i => i.Building.Type == DictionaryInfo.BuildingType.Embassy).Click();
                Find<BuildingImproveBlock>(Opened<BuildingPanel>()).DonateImproveClick();
                Data.BuildingData embassy = null;
                Assert.True(Wait(() => (embassy = DataHelper.GetBuildingByPlacementId(27, City.Id)) != null && embassy.Level == 1));
                PanelManager.CloseAll();

                // The user takes the Ravens' invitation; Astrid, of the Ravens, sends 5 warriors and speeds them up.
                Data.AllianceRequestEventData invitations = null;
                Core.Server.Alliance.RequestsInfo += d => invitations = d;
                Core.Server.Alliance.GetUserRequests();
                Assert.True(Wait(() => invitations != null));
                Core.Server.Alliance.ConfirmRequestToUser(invitations.List[0].Key);
                Assert.True(Wait(() => Core.Game.User.Alliance != null));
                var sent = astrid.Send(new JsonObject { ["e"] = "act.mra", ["cid"] = 1, ["mid"] = (int)MarchType.Reinforce, ["x"] = MyCity.X, ["y"] = MyCity.Y,
                    ["h"] = "false", ["unt"] = new JsonArray(new JsonObject { ["uid"] = (int)UnitId.Warrior1, ["c"] = 5 }) }, "mrq.add");
                astrid.Send(new JsonObject { ["e"] = "act.mrs", ["cid"] = 1, ["mkk"] = sent["mrq"][0]["mkk"].DeepClone(), ["iid"] = 130 }, "act.mrs");

                // The embassy's reinforcements tab shows them; sent back from their details, they are gone.
                PanelManager.OpenBuildingPanel(embassy, 1);
                var item = Shown<EmbassyClassListItem>();
                Assert.Equal("Astrid", item.NameValue);
                Assert.Equal("5", item.UnitsValue);
                item.Click();
                var button = System.Linq.Enumerable.First(All<DynamicControl>(Opened<EmbassyReinforceDetailPanel>()), c => c.GetType().Name == "EmbassySendBackButton");
                button.GetType().GetMethod("Click").Invoke(button, null);
                Yes();
                Assert.True(Wait(() => City.DefenceMarch.Count == 0 && PanelManager.Instance.ActivePanel is BuildingPanel
                    && Find<EmbassyClassListItem>(PanelManager.Instance.ActivePanel) == null));
                Assert.Equal("rnf.del", (string)astrid.Read("rnf.del")["e"]);
            }
        });
    }

    [Fact]
    public void BookmarksAreAddedEditedFilteredAndRemoved()
    {
        Game(server =>
        {
            LoadSector();
            var wood = Core.Game.User.WorldLocations[Wood];
            PanelManager.ShowWorldLocationEditBookmarkDialog(wood);
            Opened<WorldLocationEditBookmarkDialog>();
            var edit = Shown<LocationEditBookmarkBlock>();
            edit.CommentInput = "wood here";
            edit.SelectGreen();
            edit.SaveClick();
            Assert.True(Wait(() => Core.Game.User.Bookmarks.Count == 1));
            var bookmark = System.Linq.Enumerable.First(Core.Game.User.Bookmarks.Values);
            Assert.Equal(BookmarkTypes.TYPE_GREEN, bookmark.Type);
            Assert.Equal(Wood, bookmark.Point);

            // The bookmarks panel lists it (every colour shown at first); unticking green hides it.
            PanelManager.OpenBookmarksPanel(false);
            Opened<BookmarksPanel>();
            var item = Shown<BookmarkItem>();
            Assert.Equal("wood here", item.Title);
            Assert.Equal("[u]x: 121, y: 244[/u]", item.Position);
            var filters = Shown<BookmarksFiltersPanel>();
            filters.FilterClickedRed();
            Assert.NotNull(Find<BookmarkItem>(PanelManager.Instance.ActivePanel));
            filters.FilterClickedGreen();
            Assert.True(Wait(() => Find<BookmarkItem>(PanelManager.Instance.ActivePanel) == null));
            filters.FilterClickedGreen();
            item = Shown<BookmarkItem>();

            // Edited from the list: red with a new comment.
            item.EditBtnClick();
            Opened<WorldLocationEditBookmarkDialog>();
            edit = Shown<LocationEditBookmarkBlock>();
            edit.CommentInput = "wood, red";
            edit.SelectRed();
            edit.SaveClick();
            Assert.True(Wait(() => System.Linq.Enumerable.First(Core.Game.User.Bookmarks.Values).Type == BookmarkTypes.TYPE_RED));

            // Removed after the question.
            PanelManager.OpenBookmarksPanel(false);
            Opened<BookmarksPanel>();
            Shown<BookmarkItem>().RemoveBtnClick();
            Opened<AlertDialog>();
            Shown<AlertContentElements>().YesClick();
            Assert.True(Wait(() => Core.Game.User.Bookmarks.Count == 0));
        });
    }

    [Fact]
    public void EnemyPlayersInfoAndStatisticsFromHisCityAndTheSentinelSearch()
    {
        Game(server =>
        {
            using (var enemy = new OtherPlayer(server.Port, "enemy"))
            {
                LoadSector();
                Core.Game.KingdomManager.LocationClicked(EnemyCity);
                var info = Find<WorldUserInfoBlock>(Opened<WorldLocationDialog>());
                Assert.Equal("Viking" + enemy.Id, info.Name);
                info.DetailBtnClick();
                var panel = Opened<EnemyPlayerPanel>();
                var statistic = panel.Data.Get<Data.UserStatistic>("user");
                Assert.Equal(enemy.Id, statistic.User.Id);
                Assert.Equal(1, statistic.Ratings[RatingType.Power].Place);
                Assert.Equal("Asgard", Shown<StatsMainBlock>().City);

                // An unknown player is refused.
                Assert.Equal((int)UserWarning.UserNotFound, (int)enemy.Send(new JsonObject { ["e"] = "act.stt", ["uid"] = 999 }, "act.err")["eid"]);
            }
        });
    }

    [Fact]
    public void WonderShowsItsStateAndTheSentinelFindsOtherCities()
    {
        Game(server =>
        {
            using (var enemy = new OtherPlayer(server.Port, "enemy"))
            {
                LoadSector();
                // The wonder's sector, and its location asked for as the wonder screens ask for it.
                Core.Game.KingdomManager.RequestKingdomSectorsFromServer(new List<Point> { new Point(64, 64, 1) });
                Assert.True(Wait(() => Core.Game.User.WorldLocations.ContainsKey(Wonder)));
                Data.LocationData wonder = null;
                Core.Game.KingdomManager.GetWonderLocationData(1, l => wonder = l);
                Assert.True(Wait(() => wonder != null));
                Assert.Equal(LocationType.WorldWonder, wonder.Type);

                Core.Game.KingdomManager.LocationClicked(Wonder);
                Opened<WorldWonderLocationDialog>();
                var status = Shown<WonderStatusControl>();
                Assert.True(Wait(() => status.Status == "[24160b]" + Language.Locations_Dialog.Open + "[-]"));
                // Its Enter opens the wonder's panel on the info tab.
                status.EnterClick();
                Opened<WorldWonderPanel>();
                var info = Shown<WonderInfoPanelControl>();
                Assert.Equal(Language.PlaceOfPower_Title_Dialog.PlaceOfPowerMostImportantLocationInCenterOfEachKingdomLeaderOfAClanThatOwnsAPlaceOfPowerItIsKonung, info.Info);
                Assert.True(Wait(() => info.Status == status.Status));
                PanelManager.CloseAll();

                // The watchtower's navigator lists the other player's city (levels 1-3).
                PanelManager.OpenBuildingPanel(DataHelper.GetBuildingByType(DictionaryInfo.BuildingType.Watchtower), 1);
                Opened<BuildingPanel>();
                Shown<SentinelContent>();
                var item = Shown<SentinelItem>();
                Assert.Equal("1", item.LevelText);
                var found = Shown<SentinelNavigationInfoBlock>();
                Assert.Equal("2", found.ResultText);

                // Closed, it leaves later search replies alone (levels 4-6 find no city).
                PanelManager.CloseAll();
                int replies = 0;
                ParameterHandler<Data.WorldSectorData> counted = v => replies++;
                Core.Server.Kingdom.WorldLocationsUpdateEvent += counted;
                Core.Server.Kingdom.RequestWorldLocations(City.Id, 4, 6, LocationType.City);
                Assert.True(Wait(() => replies == 1), "the search was not answered");
                Core.Server.Kingdom.WorldLocationsUpdateEvent -= counted;
                Assert.Equal("2", found.ResultText);
            }
        });
    }

    [Fact]
    public void AnAttackTakesTheWonderAndItsLeaderAsKingGivesACityATitle()
    {
        Game(server =>
        {
            using (var enemy = new OtherPlayer(server.Port, "enemy"))
            {
                // The leader of an alliance, watching the city's and the wonder's sectors as the world map does.
                Core.Server.Alliance.CreateAlliance("Sea Wolves", "SWF", "1_1_1", "We sail", "en");
                Assert.True(Wait(() => Core.Game.User.Alliance != null));
                LoadSector();
                Core.Game.KingdomManager.RequestKingdomSectorsFromServer(new List<Point> { new Point(64, 64, 1) });
                Core.Game.KingdomManager.SubscribeSectors(new List<Point> { new Point(30, 30, 1), new Point(64, 64, 1) });
                Assert.True(Wait(() => Core.Game.User.WorldLocations.ContainsKey(Wonder) && !Server.BasePlugin.IsWaitCommand));

                // The Ravens' wonder offers the attack; sped up, it arrives and takes the wonder.
                var march = SendMarch(Wonder, d => Find<WorldEnemyUserButtonBlock>(d).LeftClick());
                Assert.Equal(MarchType.Attack, march.Type);
                PanelManager.ShowMarchSpeedup(City.Id, march.Key);
                Opened<MarchSpeedupPanel>();
                Shown<ResourceItem>().Use();
                Assert.True(Wait(() => Core.Game.User.WorldLocations[Wonder].Data.User?.Id == Core.Game.User.Id), "the wonder was not taken");
                PanelManager.CloseAll();
                Core.Game.KingdomManager.LocationClicked(Wonder);
                Opened<WorldWonderLocationDialog>();
                Assert.Equal("[SWF] Sea Wolves", Shown<WonderCaptureStatusControl>().Alliance);
                PanelManager.CloseAll();

                // The king's title button on the other player's city gives the first title: the city's info block
                // shows it, the button disabled, and its holder is told.
                Core.Game.KingdomManager.LocationClicked(EnemyCity);
                var buttons = Find<WorldEnemyUserButtonBlock>(Opened<WorldLocationDialog>());
                Assert.True(Wait(() => buttons.DignityVisible && buttons.DignityButtonEnabled), "no title button");
                buttons.DignityClick();
                Opened<DignitySelectPanel>();
                Assert.True(Wait(() => All<DignityListItem>(PanelManager.Instance.ActivePanel).Count == 2));
                All<DignityListItem>(PanelManager.Instance.ActivePanel)[0].DetailsClick();
                Yes();
                WorldUserInfoBlock info = null;
                Assert.True(Wait(() => PanelManager.Instance.ActivePanel is WorldLocationDialog
                    && (info = Find<WorldUserInfoBlock>(PanelManager.Instance.ActivePanel)).DignityIconVisible), "the title does not show");
                Assert.Equal("[u]" + Language.PlaceOfPower_Title_Dialog.Titles_Name[1].Value + "[-]", info.DignityName);
                buttons = Find<WorldEnemyUserButtonBlock>(PanelManager.Instance.ActivePanel);
                Assert.True(Wait(() => buttons.DignityVisible), "the wonder's state did not come");
                Assert.False(buttons.DignityButtonEnabled);
                Assert.Equal(1, (int)enemy.Read("dgn.add")["did"]);

                // The wonder's titles tab, opened from the city's info block, shows the holder.
                info.DignityClick();
                Opened<WorldWonderPanel>();
                List<DignityListItem> rows = null;
                Assert.True(Wait(() => (rows = All<DignityListItem>(PanelManager.Instance.ActivePanel)).Count == 2 && rows[0].UserVisible));
                Assert.Contains("Viking" + enemy.Id, rows[0].AssignedToText);
                Assert.Contains(Language.PlaceOfPower_Title_Dialog.TitleNotGiven, rows[1].AssignedToText);
            }
        });
    }

    /// <summary>
    /// The alert's yes, once the question shows.
    /// </summary>
    private static void Yes()
    {
        Opened<AlertDialog>();
        Shown<AlertContentElements>().YesClick();
    }

    /// <summary>
    /// Chooses every unit in the open send panel and sends them, without the hero.
    /// </summary>
    private static void SendAll()
    {
        var send = Find<WorldSendBlock>(PanelManager.Instance.ActivePanel);
        send.ChooseAllClick();
        send.SendClick();
        // Without the hero the panel asks whether to send him: no.
        Wait(() => PanelManager.Instance.ActivePanel.GetType().Name != "WorldSendAssaultPanel");
        if (PanelManager.Instance.ActivePanel is AlertDialog)
            Shown<AlertContentElements>().NoClick();
    }

    /// <summary>
    /// The assault screens' classes are internal to the client: they are reached by name.
    /// </summary>
    private static DynamicControl OpenedNamed(string type)
    {
        Assert.True(Wait(() => PanelManager.Instance.ActivePanel != null && PanelManager.Instance.ActivePanel.GetType().Name == type
            && !PanelManager.Instance.IsPanelOpening), type + " did not open, active: " + PanelManager.Instance.ActivePanel);
        return PanelManager.Instance.ActivePanel;
    }

    private static List<DynamicControl> AllNamed(string type)
    {
        var list = All<DynamicControl>(PanelManager.Instance.ActivePanel);
        list.RemoveAll(c => c.GetType().Name != type);
        return list;
    }

    private static object Call(object target, string member)
    {
        var method = target.GetType().GetMethod(member, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic);
        if (method != null)
            return method.Invoke(target, null);
        return target.GetType().GetProperty(member).GetValue(target);
    }

    private static List<AssaultPartyListItem> Rows(int count)
    {
        List<AssaultPartyListItem> rows = null;
        Assert.True(Wait(() => PanelManager.Instance.ActivePanel != null && PanelManager.Instance.ActivePanel.GetType().Name == "AssaultDetailsPanel" && !PanelManager.Instance.IsPanelOpening
            && (rows = All<AssaultPartyListItem>(PanelManager.Instance.ActivePanel)).Count == count), "the assault shows no " + count + " rows");
        return rows;
    }

    [Fact]
    public void AssaultsAreCreatedListedOpenedJoinedExtendedReducedAndCancelledFromTheirScreens()
    {
        Game(server =>
        {
            using (var target = new OtherPlayer(server.Port, "target"))
            using (var ally = new OtherPlayer(server.Port, "ally"))
            {
                // The target is in an alliance; this player leads one and has a military block (built once the
                // city shows).
                Assert.True(Start.Shown());
                target.Send(new JsonObject { ["e"] = "act.acr", ["n"] = "Jomsvikings", ["t"] = "JMS", ["g"] = "1_1_1", ["d"] = "", ["l"] = "en" }, "act.acr");
                Core.Server.Alliance.CreateAlliance("Sea Wolves", "SWF", "1_1_1", "We sail", "en");
                Assert.True(Wait(() => Core.Game.User.Alliance != null && !Server.BasePlugin.IsWaitCommand));
                Core.Server.Building.Build(City.Id, (int)DictionaryInfo.BuildingType.MilitaryBlock, 26, 0, ObtainType.Money);
                Assert.True(Wait(() => DataHelper.GetBuildingByType(DictionaryInfo.BuildingType.MilitaryBlock, City.Id) != null));
                LoadSector();

                // Created from the city's onslaught button, with the first timer: its details open.
                Core.Game.KingdomManager.LocationClicked(EnemyCity);
                Find<WorldEnemyUserButtonBlock>(Opened<WorldLocationDialog>()).CenterClick();
                OpenedNamed("SelectAssaultStartTimePanel");
                var timers = AllNamed("AssaultStartTimeItem");
                Assert.Equal(3, timers.Count);
                Assert.All(timers, t => Assert.NotEmpty((string)Call(t, "TimeName")));
                Call(timers[0], "ClickTile");
                Assert.True((bool)Call(timers[0], "IsActive") && !(bool)Call(timers[1], "IsActive"));
                Call(AllNamed("SelectAssaultStartTimeContent")[0], "AssaultClick");
                OpenedNamed("WorldSendAssaultPanel");
                SendAll();
                var rows = Rows(3);
                var assault = System.Linq.Enumerable.Single(City.Assault.Values);
                Assert.Equal(target.Id, assault.UserDestination.Id);
                Assert.Equal(AssaultStatus.Preparing, assault.Status);
                Assert.Equal(0, assault.TimeId);
                Assert.Equal(MarchType.AssaultCreator, System.Linq.Enumerable.Single(City.March.Values).Type);
                Assert.True(rows[0].PlaceFilled);
                Assert.Equal(Core.Game.User.Name, rows[0].PlayerName);
                Assert.False(rows[1].PlaceFilled);
                Assert.Equal(0, Units());
                // One assault of one's own at a time: the server's warning shows over the details.
                Assert.Equal((int)UserWarning.MarchMaxMarches, ErrorOf(() => Core.Server.Assault.CreateAssault(City.Id, EnemyCity,
                    new Dictionary<UnitId, int> { { UnitId.Warrior1, 1 } }, false, 0)));
                Assert.Equal((string)Language.Message.Warnings[79], Alert());
                PanelManager.Back();

                // Another player joins; a second join and the attacked player's are refused.
                var join = new JsonObject { ["e"] = "act.aaj", ["aid"] = assault.Id, ["cid"] = 1, ["h"] = "false",
                    ["unt"] = new JsonArray(new JsonObject { ["uid"] = (int)UnitId.Warrior1, ["c"] = 2 }) };
                ally.Send((JsonObject)join.DeepClone(), "ass.upd");
                Assert.Equal((int)UserWarning.MarchDirection, (int)ally.Send((JsonObject)join.DeepClone(), "act.err")["eid"]);
                Assert.Equal((int)UserWarning.MarchDirection, (int)target.Send((JsonObject)join.DeepClone(), "act.err")["eid"]);
                Assert.True(Wait(() => (rows = Rows(3))[1].PlaceFilled));
                Assert.Equal("Viking" + ally.Id, rows[1].PlayerName);

                // One more place for money, from the locked row.
                int money = Core.Game.User.Money;
                rows[2].ButtonClick();
                Opened<UnlockAssaultSlotDialog>();
                Shown<UnlockAssaultSlotContent>().BuyAndUse();
                Assert.True(Wait(() => City.Assault[assault.Id].MaxMarches == 3));
                Assert.True(Core.Game.User.Money < money);
                rows = Rows(4);

                // The member is sent away from his opened row.
                rows[1].Click();
                Assert.Equal("x2", Find<AssaultPartyUnitInfo>(rows[1]).TroopsCount);
                Find<AssaultPartyRemoveMember>(rows[1]).RemoveClick();
                Yes();
                Assert.True(Wait(() => City.Assault[assault.Id].CurrentMarches == 1));
                ally.Read("ass.del");

                // Cancelled from the top row: the details close and the waiting troops are home.
                int units = Units();
                Shown<AssaultDetailsListTopItem>().CancelClick();
                Yes();
                Assert.True(Wait(() => PanelManager.Instance.ActivePanel == null || PanelManager.Instance.ActivePanel.GetType().Name != "AssaultDetailsPanel"));
                Assert.True(Wait(() => City.March.Count == 0 && Units() > units));

                // The other player's assault, listed in the military block and joined from its free row.
                var other = ally.Send(new JsonObject { ["e"] = "act.aad", ["cid"] = 1, ["x"] = EnemyCity.X, ["y"] = EnemyCity.Y, ["h"] = "false",
                    ["tid"] = 1, ["unt"] = new JsonArray(new JsonObject { ["uid"] = (int)UnitId.Warrior1, ["c"] = 2 }) }, "ass.add");
                PanelManager.CloseAll();
                PanelManager.OpenAssaultInfo();
                Opened<BuildingPanel>();
                var item = Shown<AssaultListItem>();
                Assert.Equal((string)other["ass"][0]["asid"], item.AssaultId);
                item.DetailsClick();
                rows = Rows(3);
                Assert.Equal("Viking" + ally.Id, rows[0].PlayerName);
                rows[1].ButtonClick();
                OpenedNamed("WorldSendAssaultPanel");
                SendAll();
                Assert.True(Wait(() => City.March.Count == 1 && City.Assault[item.AssaultId].CurrentMarches == 2));
                Assert.Equal(MarchType.AssaultJoin, System.Linq.Enumerable.Single(City.March.Values).Type);
            }
        });
    }

    [Fact]
    public void AssaultNeedsAMilitaryBlockAndAnAlliance()
    {
        Game(server =>
        {
            using (var enemy = new OtherPlayer(server.Port, "enemy"))
            {
                LoadSector();
                Core.Game.KingdomManager.LocationClicked(EnemyCity);
                Find<WorldEnemyUserButtonBlock>(Opened<WorldLocationDialog>()).CenterClick();
                Opened<AssaultRequirementsDialog>();
                Assert.Empty(City.Assault);
            }
        });
    }
}
