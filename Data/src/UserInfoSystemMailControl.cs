/*
 * Shows a user card in a system mail: name, power, city name, map coordinates and avatar, in a 768
 * by 235 block. CreateControls copies these from System.User into bindable properties. The
 * constructor subscribes to EnemyManager.StatisticReceived, and Clean removes that subscription
 * before base cleanup. InfoBtnClick only requests statistics; the reply arrives through the event
 * and opens EnemyPlayerPanel. CityClick moves the kingdom view to the user's location.
 */
using System;
using Data;
using EZData;
using UnityEngine;
using UnityEngine.UI;

using Text = UnityEngine.UI.Text;

public class UserInfoSystemMailControl : SystemCommonBlock
{
    private readonly Property<String> _privateUserNameProperty = new Property<String>();

    private readonly Property<String> _privateMightValueProperty = new Property<String>();

    private readonly Property<String> _privateCityNameProperty = new Property<String>();

    private readonly Property<Int32> _privatePositionXProperty = new Property<Int32>();

    private readonly Property<Int32> _privatePositionYProperty = new Property<Int32>();

    private readonly Property<Texture2D> _privateAvatarProperty = new Property<Texture2D>();

    public UserInfoSystemMailControl() : base("UserInfoBlock")
    {
        // The subscription lasts from construction until Clean, not just while the controls exist.
        // The handler does not check which request a statistic answers, so every StatisticReceived
        // raised in that time opens a panel.
        Core.Game.EnemyManager.StatisticReceived += this.EnemyManager_StatisticReceived;
    }

    public Property<String> UserNameProperty
    {
        get
        {
            return this._privateUserNameProperty;
        }
    }

    public String UserName
    {
        get
        {
            return this.UserNameProperty.GetValue();
        }
        set
        {
            this.UserNameProperty.SetValue(value);
        }
    }

    public Property<String> MightValueProperty
    {
        get
        {
            return this._privateMightValueProperty;
        }
    }

    public String MightValue
    {
        get
        {
            return this.MightValueProperty.GetValue();
        }
        set
        {
            this.MightValueProperty.SetValue(value);
        }
    }

    public Property<String> CityNameProperty
    {
        get
        {
            return this._privateCityNameProperty;
        }
    }

    public String CityName
    {
        get
        {
            return this.CityNameProperty.GetValue();
        }
        set
        {
            this.CityNameProperty.SetValue(value);
        }
    }

    public Property<Int32> PositionXProperty
    {
        get
        {
            return this._privatePositionXProperty;
        }
    }

    public Int32 PositionX
    {
        get
        {
            return this.PositionXProperty.GetValue();
        }
        set
        {
            this.PositionXProperty.SetValue(value);
        }
    }

    public Property<Int32> PositionYProperty
    {
        get
        {
            return this._privatePositionYProperty;
        }
    }

    public Int32 PositionY
    {
        get
        {
            return this.PositionYProperty.GetValue();
        }
        set
        {
            this.PositionYProperty.SetValue(value);
        }
    }

    public Property<Texture2D> AvatarProperty
    {
        get
        {
            return this._privateAvatarProperty;
        }
    }

    public Texture2D Avatar
    {
        get
        {
            return this.AvatarProperty.GetValue();
        }
        set
        {
            this.AvatarProperty.SetValue(value);
        }
    }

    public override Point PreferableSize
    {
        get
        {
            return new Point(768, 235, 0);
        }
    }

    public override void Clean()
    {
        // This pairs with the constructor's subscription. Without it, the manager's event would
        // keep a reference to this control and keep opening panels after cleanup.
        Core.Game.EnemyManager.StatisticReceived -= this.EnemyManager_StatisticReceived;
        base.Clean();
    }

    //
    // Protected members
    //

    protected override void CreateControls()
    {
        base.CreateControls();

        UserName = DataHelper.GetUserName(System.User);
        // Power is stored as a preformatted string, so the bound view shows it without further
        // formatting.
        MightValue = Helper.FormatNumberWithSeparator(System.User.PowerTotal, 0, ",");
        CityName = System.User.Location.Name;
        PositionX = System.User.Location.Point.X;
        PositionY = System.User.Location.Point.Y;

        string path = System.User.Photo;
        // A null or empty photo path falls back to the built-in default avatar, so Resources.Load
        // always gets a path.
        if (String.IsNullOrEmpty(path))
            path = "GUI/Avatars/avatar_0";

        Avatar = Resources.Load<Texture2D>(path);
    }

    public void InfoBtnClick()
    {
        // Only the request is sent here; the panel opens later in EnemyManager_StatisticReceived.
        Core.Game.EnemyManager.RequestStatistic(System.User.Id);
    }

    public void CityClick()
    {
        Core.Game.KingdomManager.NavigateToLocation(System.User.Location.Point, true);
    } 

    //
    // Private members
    //

    private void EnemyManager_StatisticReceived(UserStatistic v)
    {
        // The received statistic is handed to the new panel under the key "user".
        var ppd = new PanelData();
        ppd.Set("user", v);
        PanelManager.Instance.OpenPanel(typeof(EnemyPlayerPanel), ppd);
    }
}
