/// <summary>
/// Sprite names of the icons on the tab buttons (TabControl.AddTab takes the sprite name).
/// </summary>
public static class TabButtonIcons
{
    /// <summary>
    /// Every value is tab_icon_ followed by the member name split into lower-case words joined by
    /// underscores, for example ArmyInTown gives tab_icon_army_in_town. The members are kept in
    /// alphabetical order by name.
    /// </summary>
    public const string AllianceStatistics = "tab_icon_alliance_statistics";
    public const string AllianceWall = "tab_icon_alliance_wall";
    public const string Army = "tab_icon_army";
    public const string ArmyInTown = "tab_icon_army_in_town";
    public const string Assault = "tab_icon_assault";
    public const string Bonus = "tab_icon_bonus";
    public const string Chat = "tab_icon_chat";
    public const string ChatAlliance = "tab_icon_chat_alliance";
    public const string Combine = "tab_icon_combine";
    public const string Contact = "tab_icon_contact";
    public const string Craft = "tab_icon_craft";
    public const string Create = "tab_icon_create";
    public const string Dialog = "tab_icon_dialog";
    public const string Dignities = "tab_icon_dignities";
    public const string Garrison = "tab_icon_garrison";
    public const string HelpResources = "tab_icon_help_resources";
    public const string Hero = "tab_icon_hero";
    public const string Infirmary = "tab_icon_infirmary";
    public const string Info = "tab_icon_info";
    public const string ListAlliances = "tab_icon_list_alliances";
    public const string Mail = "tab_icon_mail";
    public const string ManageAlliance = "tab_icon_manage_alliance";
    public const string Marches = "tab_icon_marches";
    public const string MyAlliances = "tab_icon_my_alliances";
    public const string Player = "tab_icon_player";
    public const string Profile = "tab_icon_profile";
    public const string Reinforcements = "tab_icon_reinforcements";
    public const string Report = "tab_icon_report";
    public const string Request = "tab_icon_request";
    public const string Research = "tab_icon_research";
    public const string Resources = "tab_icon_resources";
    public const string Sentinel = "tab_icon_sentinel";
    public const string SpeedUp = "tab_icon_speed_up";
    public const string StatisticsСity = "tab_icon_statistics_city";
    public const string Storage = "tab_icon_storage";
    public const string StructureAlliances = "tab_icon_structure_alliances";
    /// <summary>
    /// As a member called System, this constant hides the System namespace for code inside this
    /// class, so such code must write global::System to reach that namespace.
    /// </summary>
    public const string System = "tab_icon_system";
    public const string Task = "tab_icon_task";
    public const string TaskAlliance = "tab_icon_task_alliance";
    public const string Training = "tab_icon_training";
    public const string Treasure = "tab_icon_treasure";
    /// <summary>
    /// As const fields, these strings are copied into the code that uses them when that code is
    /// compiled. A changed value therefore reaches another assembly only after that assembly is
    /// rebuilt.
    /// </summary>
    public const string Vip = "tab_icon_vip";
}
