using Braredex.Vikings.Server.API.Dictionary;
using Xunit;

public class StartTests
{
    [Fact]
    public void GameStartsWithTheUsersCityAndResourcesFromTheServer()
    {
        var server = Start.Game();
        var at = System.DateTime.Now;
        try
        {
            // The city loads and the main screen shows; a few seconds of it: an exception would end
            // in GameError and stop the game.
            Assert.True(Start.Shown());
            Start.Run(3);
            Assert.True(Core.Game.IsStarted);
            Assert.False(ConnectionErrorDialog.IsExist);

            var user = Core.Game.User;
            Assert.Equal(200, user.Power);
            Assert.Equal(1000, user.Money);
            Assert.Equal("Asgard", user.CurrentCity.Name);
            Assert.InRange(DataHelper.GetResourceCount(ResourceType.Silver), 1000, 1100);

            // The main screen's texts, as its bindings read them.
            Assert.Contains(Helper.ConvertIntNumberToString(DataHelper.GetResourceCount(ResourceType.Wood)), Ngui.gui.ResourcesPanel.Wood);
            Assert.Equal("200", Ngui.gui.UpPanel.PlayerRatingValue);
            Assert.Equal("1", Ngui.gui.UpPanel.PlayerLevelValue);
            // The 5,000 wood the server starts with, and what the sawmill made until the game started.
            Assert.InRange(Start.Count(ResourceType.Wood, at), 5000, 5500);
        }
        finally
        {
            server.Stop();
        }
    }

    [Fact]
    public void LostConnectionStopsTheGameAndOpensTheErrorDialog()
    {
        var server = Start.Game();
        try
        {
            Assert.True(Start.Shown());
            server.Stop();

            // Game's disconnect handler calls ConnectionError: StopGame, then the error dialog.
            Assert.True(Start.Until(() => ConnectionErrorDialog.IsExist, 10));
            Assert.False(Core.Game.IsStarted);
            Assert.Null(Core.Game.User);
            Assert.IsType<ConnectionErrorDialog>(PanelManager.Instance.ActivePanel);
            PanelManager.CloseAll();
            Assert.False(ConnectionErrorDialog.IsExist);
        }
        finally
        {
            server.Stop();
        }
    }
}
