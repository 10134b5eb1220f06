/*
 * Connects hero screens to the game server in two directions. The constructor registers handlers
 * for five server push events, and each handler wraps the payload in a HeroEventData and raises
 * one of three C# events, tagged with an UpdateTypes value. The public methods go the other way:
 * each builds an "act." request with RequestBuilder, adds short parameter keys such as "cid" and
 * "m", and passes it to SendAndWait. Booleans are sent as integers.
 */
using Braredex.Vikings.Server.API;
using Braredex.Vikings.Server.API.Dictionary;
using SimpleJson;

namespace Server
{
    //Класс для обработки запросов героя
    public class HeroPlugin : BasePlugin
    {
        #region Const values for server events
        /// <summary>
        /// These strings are the keys the constructor registers with AddServerEventListener, so
        /// changing one stops the matching handler from firing.
        /// </summary>
        public const string HERO_ADD = "her.add";      //ток пришел с сервера добавление героя
        public const string HERO_PRF = "her.prf";      //ток пришел с сервера переименование героя
        public const string HERO_UPD = "her.lvl";      //ток пришел с сервера повышение уровня героя
        /// <summary>
        /// HERO_UPD and this state event both go to HeroUpdateHandler, so HeroLevelChanged also
        /// fires for health and time updates.
        /// </summary>
        public const string HER_STATE_UPD = "her.stt";    //ток пришел с сервера обновление статуса героя(health, time)
        public const string HERO_ARMOR_UPD = "her.arm";    //ток пришел с сервера обновление экипировкки
        #endregion

        #region Const values for request events
        /// <summary>
        /// These action names are passed to RequestBuilder.Build when a request is sent to the
        /// server.
        /// </summary>
        public const string SUCCESS_HERO_RENAME = "act.hrn";  //отправка нового имени
        public const string HERO_UPGRADE_SKILL = "act.hru";    //апгрейд скила
        public const string HERO_UPD_SKIN = "act.hrs";    //обновление кожи

        public const string HERO_ADD_ARMOR = "act.gaa2";    //добавить экипровку
        public const string HERO_REMOVE_ARMOR = "act.gar2"; //убрать ечипровку
        public const string HERO_RESET_SKILLS = "act.hrr"; //сброс скилов
        #endregion

        /// <summary>
        /// A handler raises its event only when a subscriber is attached, so pushes that arrive
        /// before anyone subscribes are dropped.
        /// </summary>
        public HeroPlugin(ServerController server)
        {
            server.AddServerEventListener(HERO_ADD, HeroAddHandler);
            server.AddServerEventListener(HERO_UPD, HeroUpdateHandler);
            server.AddServerEventListener(HER_STATE_UPD, HeroUpdateHandler);
            server.AddServerEventListener(HERO_PRF, HeroRenameHandler);
            server.AddServerEventListener(HERO_ARMOR_UPD, HeroArmorUpdate);

        }

        /// <summary>
        /// Hero additions and renames both raise this event, with UpdateTypes.Add for an addition
        /// and UpdateTypes.Update for a rename.
        /// </summary>
        public event UpdateHandler<Data.HeroEventData> HeroChanged;
        public event UpdateHandler<Data.HeroEventData> HeroLevelChanged;
        public event UpdateHandler<Data.HeroEventData> HeroArmorChanged;

        /// <summary>
        /// сменить имя NEW
        /// </summary>
        public void RenameHero(int cityId, string name, bool money)
        {
            // The money flag goes out as an integer, so true is sent as m=1 and false as m=0.
            SendAndWait(RequestBuilder.Build(SUCCESS_HERO_RENAME).AddParam("cid", cityId).AddParam("n", name).AddParam("m", money ? 1 : 0));
        }

        /// <summary>
        /// улучшить скилл героя на +1 lvl
        /// </summary>
        public void UpgradeHeroSkill(int cityId, int skillId)
        {
            SendAndWait(RequestBuilder.Build(HERO_UPGRADE_SKILL).AddParam("cid", cityId).AddParam("sid", skillId));
        }

        /// <summary>
        /// Обновить текущий скин
        /// </summary>
        public void UpdateSkin(int cityId, int skinId, HeroSexType heroSex, bool forMoney)
        {
            // The heroSex enum is sent as its integer value under "hid", while the skin id goes
            // under "sid".
            SendAndWait(RequestBuilder.Build(HERO_UPD_SKIN).AddParam("cid", cityId).AddParam("sid", skinId).AddParam("hid", (int)heroSex).AddParam("m", forMoney ? 1 : 0));
        }

        /// <summary>
        /// Надеть Вещь
        /// </summary>
        public void AddArmor(int cityId, int armorKey, int slotId)
        {
            SendAndWait(RequestBuilder.Build(HERO_ADD_ARMOR).AddParam("cid", cityId).AddParam("akk", armorKey).AddParam("sid", slotId));
        }

        /// <summary>
        /// снять Вещь
        /// </summary>
        public void RemoveArmor(int cityId, int slotId)
        {
            // Removing armor needs only the slot id, so no armor key is sent.
            SendAndWait(RequestBuilder.Build(HERO_REMOVE_ARMOR).AddParam("cid", cityId).AddParam("sid", slotId));
        }

        /// <summary>
        /// Сброс скилов
        /// </summary>
        public void ResetSkills(int cityId, bool forMoney)
        {
            SendAndWait(RequestBuilder.Build(HERO_RESET_SKILLS).AddParam("cid", cityId).AddParam("m", forMoney ? 1 : 0));
        }

        private void HeroRenameHandler(SocketEventData data)
        {
            // The null check keeps the handler from calling an event with no subscribers, which
            // would throw. A new HeroEventData is built from data.Data on each call.
            if (HeroChanged != null)
            {
                HeroChanged(UpdateTypes.Update, new Data.HeroEventData(data.Data));
            }
        }

        private void HeroUpdateHandler(SocketEventData data)
        {
            if (HeroLevelChanged != null)
            {
                HeroLevelChanged(UpdateTypes.Update, new Data.HeroEventData(data.Data));
            }
        }

        private void HeroAddHandler(SocketEventData data)
        {
            if (HeroChanged != null)
            {
                HeroChanged(UpdateTypes.Add, new Data.HeroEventData(data.Data));
            }
        }

        private void HeroArmorUpdate(SocketEventData data)
        {
            if (HeroArmorChanged != null)
            {
                // Armor updates are always raised as UpdateTypes.Add, never as Update.
                HeroArmorChanged(UpdateTypes.Add, new Data.HeroEventData(data.Data));
            }
        }
    }
}
