/*
 * Turns one server socket event into a ready-to-show popup notification. The constructor reads the
 * type id "t" and looks up the localized template for it. Then, per message type, it fills the
 * template's placeholders with names from the language tables, raw event fields, or the current
 * user's game state. Every fill goes through a DumbReplacer overload, which runs string.Format on
 * NotificationText and wraps each argument with _bbcode so the inserted values get their own
 * colour. GetColorByItemClass supplies rarity colours for the forge messages. Apart from the text,
 * the constructor may collect presents and pick a sound name, and it leaves all results in public
 * fields for the caller.
 */
using System.Collections.Generic;
using Braredex.Vikings.Server.API;
using Braredex.Vikings.Server.API.Dictionary;
using SimpleJson;

namespace Server
{
    /// <summary>
    /// All fields get their final values inside the constructor. Nothing else in this class writes
    /// them afterwards, so a caller can read an instance as a finished snapshot of one event.
    /// </summary>
    public class PopupEventData
    {
        /// <summary>
        /// Holds the raw value of "t". The catch blocks in DumbReplacer append it to the fallback
        /// text, so the failing message type can be identified.
        /// </summary>
        public readonly int                 NotificationTypeID;
        /// <summary>
        /// Starts as the coloured template and is overwritten in place by DumbReplacer. Each case
        /// calls DumbReplacer at most once, because a second string.Format would run on text that
        /// has already been filled.
        /// </summary>
        public string                       NotificationText = string.Empty;
        /// <summary>
        /// Only the LearnPresent case assigns this, so it stays false for every other message type.
        /// </summary>
        public bool                         isPresentsInclude = false;
        /// <summary>
        /// Gets entries only in the LearnPresent case, one PresentData per element of "prs".
        /// Otherwise it stays an empty list, never null.
        /// </summary>
        public List<Data.PresentData>       NotificationPresents = new List<Data.PresentData>();
        /// <summary>
        /// Only DoneCreateMaterial and DoneCreateArmor set this, and only when their name lookup
        /// succeeded. An empty string means no sound was chosen.
        /// </summary>
        public string                       sound = string.Empty;

        /// <summary>
        /// The switch has no default branch, so a type id that no case lists keeps its template
        /// untouched, just like the cases that only break.
        /// </summary>
        public PopupEventData(SocketEventData data)
        {
            // One integer serves twice: as the index into the notification template table and,
            // cast below, as the PopupMessageType value. An enum member and its template therefore
            // share the same number.
            var popupTypeValue     = data.GetInt("t");
            // Assigned before any DumbReplacer call, because the catch blocks there read this
            // field to build the fallback text.
            NotificationTypeID = popupTypeValue;
            // The localized template is wrapped in the default FFE49C colour tag; the switch below
            // then fills its {0}, {1}, {2} placeholders through DumbReplacer.
            NotificationText = "[FFE49C]" + Language.Message.Notifications[popupTypeValue].Value + "[-]";

            // Cases with only a break leave the template as it is, so any placeholders in those
            // strings stay unfilled.
            switch ((PopupMessageType) popupTypeValue)
            {
                    // Trace with the name Farm and a template "Build {0}": the text "[FFE49C]Build
                    // {0}[-]" becomes "[FFE49C]Build [-][ffffff]Farm[-][FFE49C][-]".
                    case PopupMessageType.StartConstructBuilding:
                        // When no localized name exists, the placeholder is filled with "Notify
                        // error" and the type id, so the notification still shows.
                        if (Language.Buildings.Name[data.GetInt("bid")] == null)
                            DumbReplacer("Notify error " + popupTypeValue, "ffffff");
                        else
                            DumbReplacer(Language.Buildings.Name[data.GetInt("bid")].Value, "ffffff");
                        break;
                    // Passes two values, the research name under "rid" and the level "l" taken as
                    // a string. The name lookup runs twice, once for the null check and once for
                    // the value.
                    case PopupMessageType.StartResearch:
                        if (Language.Researches.Name[data.GetInt("rid")] == null)
                            DumbReplacer("Notify error " + popupTypeValue, "ffffff");
                        else
                            DumbReplacer(Language.Researches.Name[data.GetInt("rid")].Value, data.GetString("l"), "ffffff", "ffffff");
                        break;
                    // The count "c" is read with GetString, so it is shown exactly as sent, with
                    // no number formatting.
                    case PopupMessageType.DoneTraining:
                        if (Language.Items.Name[data.GetInt("iid")] == null)
                            DumbReplacer("Notify error " + popupTypeValue, "ffffff");
                        else
                            DumbReplacer(Language.Items.Name[data.GetInt("iid")].Value, data.GetString("c"), "ffffff", "ffffff");
                        break;
                    // Unlike the training case, the count "c" is read as an int and passed through
                    // Helper.FormatNumberWithSeparator with 0 and ",", rather than being inserted
                    // raw.
                    case PopupMessageType.DoneConstructUnit:
                        if (Language.Units.Name[data.GetInt("uid")] == null)
                            DumbReplacer("Notify error " + popupTypeValue, "ffffff");
                        else
                            DumbReplacer(Language.Units.Name[data.GetInt("uid")].Value,
                                         Helper.FormatNumberWithSeparator(data.GetInt("c"), 0, ","), "ffffff", "ffffff");
                        break;
                    // The second value "bl" is inserted as the string the event carries.
                    case PopupMessageType.DoneConstructBuilding:
                        if (Language.Buildings.Name[data.GetInt("bid")] == null)
                            DumbReplacer("Notify error " + popupTypeValue, "ffffff");
                        else
                            DumbReplacer(Language.Buildings.Name[data.GetInt("bid")].Value, data.GetString("bl"), "ffffff", "ffffff");
                        break;
                    // Inserts the raw "bid" field rather than a looked-up name, so whatever text
                    // the server sends appears as is.
                    case PopupMessageType.NOTED_boost_activated:
                        DumbReplacer(data.GetString("bid"), "ffffff");
                        break;
                    case PopupMessageType.battle:
                        break;
                    case PopupMessageType.critical_friendly_battle:
                        break;
                    // LearnPresent fills no placeholders. Its template is shown unchanged, and the
                    // presents travel separately in NotificationPresents.
                    case PopupMessageType.LearnPresent:
                        var dicasts = data.GetArray("prs");
                        // The presents flag is true only when "prs" holds at least one entry.
                        // GetArray returns null when the key is absent, which counts as no
                        // presents.
                        isPresentsInclude = dicasts != null && dicasts.Count > 0;
                        // This if has no braces, so it governs the whole foreach that follows it.
                        if (isPresentsInclude)
                        foreach (JSONNode dicast in dicasts)
                        {
                            // Each JSON element becomes one PresentData, in the same order as the
                            // array.
                            NotificationPresents.Add(new Data.PresentData(dicast)); 
                        }
                        break;
                // The arguments go in the order material name, class caption, count. The
                // template's {0}, {1} and {2} must follow that order, since only the middle value
                // gets the rarity colour.
                case PopupMessageType.DoneCreateMaterial:
                    if (Language.Materials.Name[data.GetInt("mid")] == null)
                        DumbReplacer("Notify error " + popupTypeValue, "ffffff");
                    else
                    {
                        // The material class id "cid" picks both the class caption and its colour,
                        // so the class name is tinted by rarity.
                        DumbReplacer(Language.Materials.Name[data.GetInt("mid")].Value, (string)Language.Forge_Dialog.Material_Types[data.GetInt("cid")], data.GetString("c"), "ffffff", GetColorByItemClass((MaterialClassType)data.GetInt("cid")), "ffffff");
                        // The sound is set only inside the else branch, so a failed name lookup
                        // leaves sound empty.
                        sound = "thing_create_end";
                    }
                    break;
                // The arguments go in the order armor name, material name, class caption from
                // "cid". Here the third value is the tinted one, unlike DoneCreateMaterial, where
                // the tinted one is the second.
                case PopupMessageType.DoneStartCreateArmor:
                    // Both the armor name and the material name must exist before the
                    // three-argument form is used.
                    if (Language.Armors.Armors_Name[data.GetInt("aid")] == null || Language.Materials.Name[data.GetInt("mid")] == null)
                        DumbReplacer("Notify error " + popupTypeValue, "ffffff");
                    else
                        DumbReplacer(Language.Armors.Armors_Name[data.GetInt("aid")].Value, Language.Materials.Name[data.GetInt("mid")].Value, (string)Language.Forge_Dialog.Material_Types[data.GetInt("cid")], "ffffff", "ffffff", GetColorByItemClass((MaterialClassType)data.GetInt("cid")));
                    break;
                // Passes two values: the armor name in white and the class caption in its rarity
                // colour.
                case PopupMessageType.DoneCreateArmor:
                    if (Language.Armors.Armors_Name[data.GetInt("aid")] == null)
                        DumbReplacer("Notify error " + popupTypeValue, "ffffff");
                    else
                    {
                        // Here the class comes from "qid", not "cid", for both the caption and the
                        // colour.
                        DumbReplacer(Language.Armors.Armors_Name[data.GetInt("aid")].Value, (string)Language.Forge_Dialog.Material_Types[data.GetInt("qid")], "ffffff", GetColorByItemClass((MaterialClassType)data.GetInt("qid")));
                        // As in DoneCreateMaterial, the sound is set only when the armor name
                        // exists.
                        sound = "thing_create_end";
                    }
                    break;
                case PopupMessageType.AutoAttackSuccessed:
                    break;
                case PopupMessageType.IncomeTransport:
                    break;
                    // The second argument is an empty string. A template with {0} and {1}
                    // therefore still formats, and {1} becomes the empty span
                    // "[-][ffffff][-][FFE49C]".
                    case PopupMessageType.request_acceptance:
                        DumbReplacer(data.GetString("fn"), string.Empty, "ffffff", "ffffff");
                        break;
                    // This case and several friend and clan cases below insert the "fn" field
                    // straight from the event, using the one-argument form.
                    case PopupMessageType.AC_IncomeFriendApplication:
                        DumbReplacer(data.GetString("fn"), "ffffff");
                        break;
                    // Inserts the "n" field as sent.
                    case PopupMessageType.NYMessageLink:
                        DumbReplacer(data.GetString("n"), "ffffff");
                        break;
                    case PopupMessageType.GetLoseFriend:
                        DumbReplacer(data.GetString("fn"), "ffffff");
                        break;
                    // Takes the alliance name from Core.Game.User rather than from the event, so
                    // it shows whatever the client state holds when the event arrives.
                    case PopupMessageType.DeleteFriendFromList:
                        DumbReplacer(Core.Game.User.Alliance.Name, "ffffff");
                        break;
                    // Inserts the "an" field as sent.
                    case PopupMessageType.DeleteFriend:
                        DumbReplacer(data.GetString("an"), "ffffff");
                        break;
                    case PopupMessageType.removeFriendFromAlliance:
                        DumbReplacer(data.GetString("fn"), "ffffff");
                        break;
                    case PopupMessageType.SUCCSESSED_PROCESSING:
                        break;
                    case PopupMessageType.AllianceStatusChangeSuccesed:
                        break;
                    // The role name comes from the alliance positions table, indexed by "rid".
                    case PopupMessageType.HaveBeenAppointedNewRole:
                        if (Language.Alliance_PlayerIn_Dialog.Positions[data.GetInt("rid")] == null)
                            DumbReplacer("Notify error " + popupTypeValue, "ffffff");
                        else
                            DumbReplacer(Language.Alliance_PlayerIn_Dialog.Positions[data.GetInt("rid")].Value, "ffffff");
                        break;
                    case PopupMessageType.battleIsStarted:
                        break;
                    case PopupMessageType.watchbattle:
                        break;
                    case PopupMessageType.showBattleCritical:
                        break;
                    // Passes two values, the hero skill name under "sid" and the level "l" taken
                    // as a string.
                    case PopupMessageType.IncreaseLoyaltyLevel:
                        if (Language.Hero_Skills.Name[data.GetInt("sid")] == null)
                            DumbReplacer("Notify error " + popupTypeValue, "ffffff");
                        else
                            DumbReplacer(Language.Hero_Skills.Name[data.GetInt("sid")].Value, data.GetString("l"), "ffffff", "ffffff");
                        break;
                    case PopupMessageType.invitationatourney:
                        break;
                    // The BoostsName entry is passed without .Value, so it must already be a
                    // string or convert to one implicitly.
                    case PopupMessageType.increaseboostbattle:
                        if (Language.Boosts.BoostsName[data.GetInt("bid")] == null)
                            DumbReplacer("Notify error " + popupTypeValue, "ffffff");
                        else
                            DumbReplacer(Language.Boosts.BoostsName[data.GetInt("bid")], "ffffff");
                        break;
                    case PopupMessageType.boostCompleted:
                        // Only the material name is checked, but the text comes from the boost
                        // name under "bid". A present material does not guarantee a boost name.
                        if (Language.Materials.Name[data.GetInt("mid")] == null)
                            DumbReplacer("Notify error " + popupTypeValue, "ffffff");
                        else
                            DumbReplacer(Language.Boosts.BoostsName[data.GetInt("bid")], "ffffff");
                        break;
                    case PopupMessageType.BoosterComplete:
                        // The guard checks the material under "mid", while the text comes from the
                        // quest name under "qid".
                        if (Language.Materials.Name[data.GetInt("mid")] == null)
                            DumbReplacer("Notify error " + popupTypeValue, "ffffff");
                        else
                            DumbReplacer(Language.Quests.QuestsName[data.GetInt("qid")], "ffffff");
                        break;
                    // Inserts the "mid" field as a raw string, without a material name lookup.
                    case PopupMessageType.StorageUnlockedNode:
                        DumbReplacer(data.GetString("mid"), "ffffff");
                        break;
                    case PopupMessageType.ResultOfStealing:
                        break;
                    case PopupMessageType.ResultOfReturnStealing:
                        break;
                    // Like DeleteFriendFromList, this reads the alliance name from the current
                    // user state.
                    case PopupMessageType.allianceCreate:
                        DumbReplacer(Core.Game.User.Alliance.Name, "ffffff");
                        break;
                    // Reads "fn" into a local and then makes the same one-argument call.
                    case PopupMessageType.allianceLeave:
                        string allianceShortName = data.GetString("fn");
                        DumbReplacer( allianceShortName, "ffffff");
                        break;
                    // The null check uses the material table under "mid", while the value is the
                    // item name under "iid", passed without .Value.
                    case PopupMessageType.IncreaseItemMaterialCount:
                        if (Language.Materials.Name[data.GetInt("mid")] == null)
                            DumbReplacer("Notify error " + popupTypeValue, "ffffff");
                        else
                            DumbReplacer(Language.Items.Name[data.GetInt("iid")], "ffffff");
                        break;
                    case PopupMessageType.MapPartDone:
                        break;
                    case PopupMessageType.BuildPhoenix:
                        break;
                    case PopupMessageType.StasisAutoRemoved:
                        break;
                    case PopupMessageType.HeroesFightingRetreat:
                        break;
                    // The building name is cast explicitly to string, where other lookups use
                    // .Value or an implicit conversion.
                    case PopupMessageType.HighQualityThingFusion:
                        if (Language.Materials.Name[data.GetInt("mid")] == null)
                            DumbReplacer("Notify error " + popupTypeValue, "ffffff");
                        else
                            DumbReplacer((string)Language.Buildings.Name[data.GetInt("bid")], "ffffff");
                        break;
                    case PopupMessageType.PlayerDiscounted:
                        break;
                    case PopupMessageType.RatingTransportBuilding:
                        break;
                    case PopupMessageType.RefreshAllianceData:
                        DumbReplacer(data.GetString("an"), "ffffff");
                        break;
                    case PopupMessageType.RatingChangeMessage:
                        break;
                    case PopupMessageType.RepRusChange:
                        break;
                    case PopupMessageType.chg_clan_message:
                        DumbReplacer(data.GetString("fn"), "ffffff");
                        break;
                    case PopupMessageType.chg_clan2_message:
                        DumbReplacer(data.GetString("fn"), "ffffff");
                        break;
                case PopupMessageType.SALEEND:
                    // Only the first active competition of the matching type names the sale. The
                    // inner break leaves the foreach, and the outer break leaves the case.
                    foreach (var competition in Core.Game.User.Competitions)
                    {
                        // Matches only Active competitions of type Sale. If nothing matches,
                        // DumbReplacer is never called and any placeholders in the template stay
                        // unfilled.
                        if (competition.Value.CompetitionStatus == CompetitionStatus.Active && competition.Value.CompetitionsType == CompetitionsType.Sale)
                        {
                            // When the caption has no entry for the current language, a fixed
                            // fallback text is used instead of a key lookup that could throw.
                            var competitionName = competition.Value.Caption.ContainsKey(LanguageInitializer.currentLang) ? competition.Value.Caption[LanguageInitializer.currentLang] : "NO LOCALIZATION";
                            DumbReplacer(competitionName, "ffffff");
                            break;
                        }
                    }
                    break;

                // Runs the same search as SALEEND, but looks for an Active MaterialSale
                // competition.
                case PopupMessageType.SALENTFCATION:
                    foreach (var competition in Core.Game.User.Competitions)
                    {
                        if (competition.Value.CompetitionStatus == CompetitionStatus.Active && competition.Value.CompetitionsType == CompetitionsType.MaterialSale)
                        {
                            var competitionName = competition.Value.Caption.ContainsKey(LanguageInitializer.currentLang) ? competition.Value.Caption[LanguageInitializer.currentLang] : "NO LOCALIZATION";
                            DumbReplacer(competitionName, "ffffff");
                            break;
                        }
                    }
                    break;
                // Matches Sale competitions, the same as SALEEND, and falls back the same way when
                // none is active.
                case PopupMessageType.SALEPURCHASEDONEBONUSTORES:
                    foreach (var competition in Core.Game.User.Competitions)
                    {
                        if (competition.Value.CompetitionStatus == CompetitionStatus.Active && competition.Value.CompetitionsType == CompetitionsType.Sale)
                        {
                            var competitionName = competition.Value.Caption.ContainsKey(LanguageInitializer.currentLang) ? competition.Value.Caption[LanguageInitializer.currentLang] : "NO LOCALIZATION";
                            DumbReplacer(competitionName, "ffffff");
                            break;
                        }
                    }
                    break;
                    // Same shape as DoneTraining: the item name plus the count "c" read as a
                    // string.
                    case PopupMessageType.Improve_recipe_message:

                        if (Language.Items.Name[data.GetInt("iid")] == null)
                            DumbReplacer("Notify error " + popupTypeValue, "ffffff");
                        else
                            DumbReplacer(Language.Items.Name[data.GetInt("iid")].Value,data.GetString("c"), "ffffff", "ffffff");

                        break;
                    // Matches MaterialSale competitions, the same as SALENTFCATION.
                    case PopupMessageType.SALEONLYMATERIALSTORES:
                    foreach (var competition in Core.Game.User.Competitions)
                    {
                        if (competition.Value.CompetitionStatus == CompetitionStatus.Active && competition.Value.CompetitionsType == CompetitionsType.MaterialSale)
                        {
                            var competitionName = competition.Value.Caption.ContainsKey(LanguageInitializer.currentLang) ? competition.Value.Caption[LanguageInitializer.currentLang] : "NO LOCALIZATION";
                            DumbReplacer(competitionName, "ffffff");
                            break;
                        }
                    }
                    break;
                    case PopupMessageType.SALEDONATEREWARD:
                        // The float "p" defaults to 0 when absent, so the award still formats.
                        DumbReplacer(Helper.FormatAwardValueWithSeparator(data.GetFloat("p")), "ffffff");
                        break;
                    // Uses the same arguments and number formatting as DoneConstructUnit.
                    case PopupMessageType.SPEEDUP_COMPLEATION:
                        if (Language.Units.Name[data.GetInt("uid")] == null)
                            DumbReplacer("Notify error " + popupTypeValue, "ffffff");
                        else
                            DumbReplacer(Language.Units.Name[data.GetInt("uid")].Value,
                                Helper.FormatNumberWithSeparator(data.GetInt("c"), 0, ","), "ffffff", "ffffff");
                        break;
                    // Breaks without filling, so the template is shown as it is.
                    case PopupMessageType.SALEPURCHASEDONEBONUS:
                        break;
            }
        }

        /// <summary>
        /// Fills the template with one coloured argument. Any format failure, such as a template
        /// with more placeholders than arguments, replaces the whole text with a fixed message and
        /// the type id.
        /// </summary>
        private void DumbReplacer(string arg1, string color1)
        {
            // string.Format throws FormatException when a placeholder index goes past the supplied
            // arguments or the braces are malformed. Extra arguments are ignored, so a template
            // with no placeholders still formats without error.
            try
            {
                NotificationText = string.Format(NotificationText, _bbcode(arg1, color1));
            }
            catch (System.Exception)
            {
                // The fallback replaces the template and its colour wrapper completely. Only the
                // type id from NotificationTypeID is appended to a fixed text.
                NotificationText = "Несоответвие строки локализации с реализацией. №" + NotificationTypeID;
                // The log line carries neither the id nor the template, so only the notification
                // text itself shows which type failed.
                UnityEngine.Debug.Log("Несоответвие строки локализации с реализацией.");
            }
        }

        /// <summary>
        /// Two-argument form; the same failure replaces the text just as in the one-argument form.
        /// </summary>
        private void DumbReplacer(string arg1, string arg2, string color1, string color2)
        {
            try
            {
                // Both wrapped values are built before formatting, and {0} and {1} receive them in
                // argument order.
                NotificationText = string.Format(NotificationText, _bbcode(arg1, color1), _bbcode(arg2, color2));
            }
            catch (System.Exception)
            {
                NotificationText = "Несоответвие строки локализации с реализацией. №" + NotificationTypeID;
                UnityEngine.Debug.Log("Несоответвие строки локализации с реализацией.");
            }
        }

        /// <summary>
        /// Three-argument form; each value gets its own colour.
        /// </summary>
        private void DumbReplacer(string arg1, string arg2, string arg3, string color1, string color2, string color3)
        {
            try
            {
                // {0}, {1} and {2} receive the three wrapped values in order, and each keeps its
                // own colour.
                NotificationText = string.Format(NotificationText, _bbcode(arg1, color1), _bbcode(arg2, color2), _bbcode(arg3, color3));
            }
            catch (System.Exception)
            {
                NotificationText = "Несоответвие строки локализации с реализацией. №" + NotificationTypeID;
                UnityEngine.Debug.Log("Несоответвие строки локализации с реализацией.");
            }
        }

        /// <summary>
        /// The leading [-] closes the surrounding FFE49C tag. The trailing [FFE49C] reopens it, so
        /// text after the value keeps the default colour. For example, "Farm" becomes
        /// "[-][ffffff]Farm[-][FFE49C]".
        /// </summary>
        private string _bbcode(string value, string color = "ffffff")
        {
            // Every caller passes the colour as six hex digits without '#', the same form as the
            // FFE49C tag it reopens.
            return "[-][" + color + "]" + value + "[-][FFE49C]";
        }

        /// <summary>
        /// Maps the rarity class to a hex colour without '#'. Unknown classes fall back to white.
        /// </summary>
        private string GetColorByItemClass(MaterialClassType classType)
        {
            // Usual and the default branch both return white, so an unrecognised class id looks
            // the same as a Usual item.
            switch (classType)
            {
                case MaterialClassType.Legendary:
                    return "efba00";
                case MaterialClassType.Epic:
                    return "84268f";
                case MaterialClassType.Magic:
                    return "1860aa";
                case MaterialClassType.Unusual:
                    return "46870d";
                case MaterialClassType.Usual:
                    return "ffffff";
                case MaterialClassType.Simple:
                    return "7d7d7d";
                default:
                    return "ffffff";
            }
        }
    }
}
