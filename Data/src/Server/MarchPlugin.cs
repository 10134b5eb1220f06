using System;
using System.Collections.Generic;
using Braredex.Vikings.Server.API;
using Braredex.Vikings.Server.API.Dictionary;
using SimpleJson;

namespace Server
{
    /// <summary>
    /// Sends troop requests and relays march queue, defence, reinforcement, enemy and foreign march
    /// pushes.
    /// </summary>
    public class MarchPlugin : BasePlugin
    {
        #region Запросы

        /// <summary>
        /// Запрос на отправку армии
        /// </summary>
        public const string MARCH_SUCCESS_SEND_UNITS = "act.mra";
        /// <summary>
        /// Отзыв марша
        /// </summary>
        public const string MARCH_SUCCESS_CANCEL = "act.mrc";
        /// <summary>
        /// Ускоренгие марша камнями
        /// </summary>
        public const string MARCH_SUCCESS_SPEED_UP_MARCH = "act.mrs";
        /// <summary>
        /// Возвращение армии после боя
        /// </summary>
        public const string MARCH_RETURN = "act.mrr";
        /// <summary>
        /// Запрос на отправку поддержки
        /// </summary>
        public const string MARCH_SEND_SUPPORT = "act.msa";
        /// <summary>
        /// Запрос на отправку совместного похода
        /// </summary>
        public const string MARCH_COOPERATIVE_SUCCESS_SEND = "act.cmr";
        

        /// <summary>
        /// Ответ сервера на успешный возврат поддержки в город
        /// </summary>
        public const string MARCH_SUCCESS_REINFORCE_RETURN = "act.rnr";

        /// <summary>
        /// Ответ сервера на успешный возварт защиты в город
        /// </summary>
        public const string MARCH_SUCCESS_DEFENCE_REMOVE = "act.dfr";
        #endregion

        #region События с сервера
       
        #region Очередь походов
        /// <summary>
        /// Добавилась инфа о новом походе
        /// </summary>
        public const string MARCH_ADD_QUEUE_MARCH = "mrq.add";
        /// <summary>
        /// Обновилась инфа о походе в очереди(ускорилось чтото)
        /// </summary>
        public const string MARCH_UPDATE_QUEUE_MARCH = "mrq.upd";
        /// <summary>
        /// Обновление информации о нападении
        /// </summary>
        public const string MARCH_UPDATE_ATTACKED_INFO_MARCH = "mrq.upt";
        /// <summary>
        /// Удалилась инфа о походе с очереди(возвращение домой)
        /// </summary>
        public const string MARCH_DELETE_QUEUE_MARCH = "mrq.del";

        /// <summary>
        /// Добавилась инфа о новом походе враг увидил нападение
        /// </summary>
        public const string MARCH_INFO_ADD = "min.add";
        /// <summary>
        /// Обновилась инфа о походе в очереди(ускорилось чтото) враг увидил нападение
        /// </summary>
        public const string MARCH_INFO_UPDATE = "min.upd";
        /// <summary>
        /// Удалилась инфа о походе с очереди(возвращение домой) враг увидил нападение
        /// </summary>
        public const string MARCH_INFO_DELETE = "min.del";

        /// <summary>
        /// These notice names are declared but have no listener registered in this class.
        /// </summary>
        public const string MARCH_ADD_QUEUE_NOTES = "ntc.add";
        public const string MARCH_UPDATE_QUEUE_NOTES = "ntc.upd";
        public const string MARCH_DELETE_QUEUE_NOTES = "ntc.del";

        public event UpdateHandler<Data.MarchEventData> SuccessSpeedUp;
        public event UpdateHandler<Data.MarchEventData> MarchQueueChanged;

        /// <summary>
        /// Adding enemy marches delivers a whole list, while update and delete deliver one march at
        /// a time.
        /// </summary>
        public event ParameterHandler<System.Collections.Generic.List<Data.EnemyMarchData>> EnemyMarchAdd;
        public event ParameterHandler<Data.EnemyMarchData> EnemyMarchUpdate;
        public event ParameterHandler<Data.EnemyMarchData> EnemyMarchDelelete;
       
        #endregion

        #region Дефы
        /// <summary>
        /// Добавление дефа на город, по сути вражеские походы в который ты дефаешь.
        /// </summary>
        public const string MARCH_DEFENCE_ADD = "def.add";
        /// <summary>
        /// Обновление визуальной информации о деффейших походах, например:
        /// 1) город теперь дефает альянсмейт, а не игрок
        /// 2) город теерь привязан к другому городу(кого дефаешь)
        /// </summary>
        public const string MARCH_DEFENCE_UPDATE = "def.upd";
        /// <summary>
        /// Удаление деффейшего похода в город(не важно возвращение или бой)
        /// </summary>
        public const string MARCH_DEFENCE_REMOVE = "def.del";
        /// <summary>
        /// Обновление пользователя деффащего город
        /// </summary>
        public const string MARCH_DEFENCE_CITY_NAME_UPDATE = "def.upc";

        /// <summary>
        /// Defence add, update and remove all go to this one event, told apart by UpdateTypes.
        /// </summary>
        public event UpdateHandler<Data.ReinforceEventData> DefenceChanged;
        #endregion

        #region Поддержка
        /// <summary>
        /// Добавление поддержки на город(юниты пришли в чужой город но тебе не принадлежат на защиту себя или союзника).
        /// </summary>
        public const string MARCH_REINFORCE_ADD = "rnf.add";
        /// <summary>
        /// Обновление визуальной информации об входящих походах поддержки, например:
        /// 1) город поддержки теперь другого юзера, а не был раньше
        /// 2) город теерь привязан к другому в который отправлена
        /// </summary>
        public const string MARCH_REINFORCE_UPDATE = "rnf.upd";
        /// <summary>
        /// Удаление пришедшег похода поддержки в город(не важно возвращение или бой уже капланировался)
        /// </summary>
        public const string MARCH_REINFORCE_REMOVE = "rnf.del";

        /// <summary>
        /// Reinforcement add, update and remove all go to this one event.
        /// </summary>
        public event UpdateHandler<Data.ReinforceEventData> ReinforceChanged;
        #endregion

        #region Союзническая поддержка и защита
        /// <summary>
        /// Обновление локации на карте которую можежем дефать или поддерживать
        /// </summary>
        public const string MARCH_REINFORCE_UPDATE_LOCATION = "rnf.upl";
        /// <summary>
        /// Обновление информации о том кому пришла поддержка(если бой шел, то был удачен или нет)
        /// </summary>
        public const string MARCH_REINFORCE_UPDATE_ALLIANCE = "rnf.upa";
        /// <summary>
        /// Обновлнеие информации о том кто дефнул на локации
        /// </summary>
        public const string MARCH_DEFENCE_UPDATE_ALLIANCE = "def.upa";

        #endregion
       
        #endregion

        #region Прочее

        /// <summary>
        /// Ответ сервера на запрос поиска локации
        /// </summary>
        public const string MARCH_SEARCH_LOCATION = "act.gwl";
        /// <summary>
        /// Ответ сервера на запрос поиска локаций по заданным параметрам
        /// </summary>
        public const string MARCH_FINDED_LOCATION = "wld.lcn";

        /// <summary>
        /// Успешный возврат войск с альянсменской(локационной) поддержки/защиты
        /// </summary>
        public const string DEFENCE_ALLIANCE_LOCATIONS_REMOVE = "act.dar";

        /// <summary>
        /// Посылает отряд за цели!!!!!
        /// </summary>
        public const string TUTORIAL_SEND_MARCH = "act.msq";

        #region Походы других игроков в пределах зоны видимости
        /// <summary>
        /// Отобразились походы в определленном секторе. Забор информации о неавторизованных юзерах, которых касаются походы в указанной области
        /// </summary>
        private const string FOREIGN_MARCH_ADD = "mnt.add";
        /// <summary>
        /// Обновилась информация о неавторизованных юзерах, которых касаются походы в указанной области
        /// </summary>
        private const string FOREIGN_MARCH_UPDATE = "mnt.upd";
        /// <summary>
        /// Поход уехал или возвратился
        /// </summary>
        private const string FOREIGN_MARCH_REMOVE = "mnt.del";
        #endregion

        #endregion

        /// <summary>
        /// Every listener is registered once per instance, so building a second plugin on the same
        /// server raises each event twice.
        /// </summary>
        public MarchPlugin(ServerController server)
        {
            //queue
            server.AddServerEventListener(MARCH_ADD_QUEUE_MARCH, AddQueueMarchHandler);
            server.AddServerEventListener(MARCH_UPDATE_QUEUE_MARCH, UpdateQueueMarchHandler);
            server.AddServerEventListener(MARCH_DELETE_QUEUE_MARCH, DeleteQueueMarchHandler);

            //defence
            server.AddServerEventListener(MARCH_DEFENCE_ADD, MarchDefenceAddHandler);
            server.AddServerEventListener(MARCH_DEFENCE_UPDATE, MarchDefenceUpdateHandler);
            server.AddServerEventListener(MARCH_DEFENCE_REMOVE, MarchDefenceRemoveHandler);

            //reinforce
            server.AddServerEventListener(MARCH_REINFORCE_ADD, MarchReinforceAddHandler);
            server.AddServerEventListener(MARCH_REINFORCE_UPDATE, MarchReinforceUpdateHandler);
            server.AddServerEventListener(MARCH_REINFORCE_REMOVE, MarchReinforceRemoveHandler);

            server.AddServerEventListener(FOREIGN_MARCH_ADD, ForeignMarchAddHandler);
            server.AddServerEventListener(FOREIGN_MARCH_UPDATE, ForeignMarchUpdateHandler);
            server.AddServerEventListener(FOREIGN_MARCH_REMOVE, ForeignMarchRemoveHandler);

            // The speed-up name is listened to as an incoming event as well as used as a request
            // name.
            server.AddServerEventListener(MARCH_SUCCESS_SPEED_UP_MARCH, MarchSuccessSpeedUpHandler);

            server.AddServerEventListener(MARCH_INFO_ADD, MarchInfoAdd);
            server.AddServerEventListener(MARCH_INFO_UPDATE, MarchInfoUpdate);
            server.AddServerEventListener(MARCH_INFO_DELETE, MarchInfoDelelete);
        }

        #region Local events

        public event UpdateHandler<Data.ForeignMarchEventData> ForeignMarchChanged;
        /// <summary>
        /// Raised by the client itself after a cancel or return request, not by a server push.
        /// </summary>
        public event EmptyHandler MarchReturn;

        #endregion

        private void MarchInfoAdd(SocketEventData data)
        {
            if (EnemyMarchAdd != null)
            {
                System.Collections.Generic.List<Data.EnemyMarchData> addList = new System.Collections.Generic.List<Data.EnemyMarchData>();
                // The "min" array is read and a list is built only when there is a subscriber. An
                // empty array gives an empty list, which is still passed on.
                SimpleJson.JSONArray min = data.Data["min"].AsArray;
                for (int i = 0; i < min.Count; i++)
                {
                    // Each entry is given the receive time, so the data can measure time from when
                    // the push arrived.
                    addList.Add(new Data.EnemyMarchData(min[i], data.ReceiveTime));
                }
                EnemyMarchAdd(addList);
            }
        }

        private void MarchInfoUpdate(SocketEventData data)
        {
            if (EnemyMarchUpdate != null)
            {
                // Update and delete read the whole body as one march, while add reads a "min"
                // array.
                EnemyMarchUpdate(new Data.EnemyMarchData(data.Data, data.ReceiveTime));
            }
        }

        private void MarchInfoDelelete(SocketEventData data)
        {
            if (EnemyMarchDelelete != null)
            {
                EnemyMarchDelelete(new Data.EnemyMarchData(data.Data, data.ReceiveTime));
            }
        }


        private void MarchSuccessSpeedUpHandler(SocketEventData data)
        {
            if (SuccessSpeedUp != null)
            {
                SuccessSpeedUp(UpdateTypes.Update, new Data.MarchEventData(data));
            }
        }

        private void AddQueueMarchHandler(SocketEventData data)
        {
            if (MarchQueueChanged != null)
            {
                MarchQueueChanged(UpdateTypes.Add, new Data.MarchEventData(data));
            }
        }

        private void UpdateQueueMarchHandler(SocketEventData data)
        {
            if (MarchQueueChanged != null)
            {
                MarchQueueChanged(UpdateTypes.Update, new Data.MarchEventData(data));
            }
        }


        private void DeleteQueueMarchHandler(SocketEventData data)
        {
            if (MarchQueueChanged != null)
            {
                MarchQueueChanged(UpdateTypes.Remove, new Data.MarchEventData(data));
            }
        }

        private void MarchDefenceAddHandler(SocketEventData data)
        {
            if (DefenceChanged != null)
            {
                DefenceChanged(UpdateTypes.Add, new Data.ReinforceEventData(data));
            }
        }

        private void MarchDefenceUpdateHandler(SocketEventData data)
        {
            if (DefenceChanged != null)
            {
                DefenceChanged(UpdateTypes.Update, new Data.ReinforceEventData(data));
            }
        }

        private void MarchDefenceRemoveHandler(SocketEventData data)
        {
            if (DefenceChanged != null)
            {
                DefenceChanged(UpdateTypes.Remove, new Data.ReinforceEventData(data));
            }
        }

        private void MarchReinforceAddHandler(SocketEventData data)
        {
            if (ReinforceChanged != null)
            {
                ReinforceChanged(UpdateTypes.Add, new Data.ReinforceEventData(data));
            }
        }

        private void MarchReinforceUpdateHandler(SocketEventData data)
        {
            if (ReinforceChanged != null)
            {
                ReinforceChanged(UpdateTypes.Update, new Data.ReinforceEventData(data));
            }
        }

        private void MarchReinforceRemoveHandler(SocketEventData data)
        {
            if (ReinforceChanged != null)
            {
                ReinforceChanged(UpdateTypes.Remove, new Data.ReinforceEventData(data));
            }
        }

        private void ForeignMarchAddHandler(SocketEventData data)
        {
            if (ForeignMarchChanged != null)
            {
                ForeignMarchChanged(UpdateTypes.Add, new Data.ForeignMarchEventData(data));
            }
        }

        private void ForeignMarchUpdateHandler(SocketEventData data)
        {
            if (ForeignMarchChanged != null)
            {
                ForeignMarchChanged(UpdateTypes.Update, new Data.ForeignMarchEventData(data));
            }
        }

        private void ForeignMarchRemoveHandler(SocketEventData data)
        {
            if (ForeignMarchChanged != null)
            {
                ForeignMarchChanged(UpdateTypes.Remove, new Data.ForeignMarchEventData(data));
            }
        }

        /// <summary>
        /// Отправленние войск
        /// </summary>
        public void Send(int cityId, MarchType type, Point p, Dictionary<UnitId, int> units, bool sendHero, bool attackAnyway)
        {
            // Booleans go out as the strings "true" and "false", unlike the 1/0 flags in the other
            // plugins.
            SendAndWait(RequestBuilder.Build(MARCH_SUCCESS_SEND_UNITS).AddParam("cid", cityId).AddParam("mid", (int)type)
                .AddParam("x", p.X).AddParam("y", p.Y).AddParam("h", sendHero.ToString().ToLowerInvariant()).AddParam("unt", DataHelper.CreateUnitsJson(units))
                .AddParam("r", attackAnyway.ToString().ToLower()));
        }

        /// <summary>
        /// Отправление 
        /// </summary>
        public void TutorialSend(int cityId, MarchType type, Point p, Dictionary<UnitId, int> units, bool sendHero)
        {
            // Only the units are sent; the city, type, point and hero arguments go nowhere.
            SendAndWait(RequestBuilder.Build(TUTORIAL_SEND_MARCH).AddParam("unt", DataHelper.CreateUnitsJson(units)));
        }

        /// <summary>
        /// Отзыв атакующего марша
        /// </summary>
        public void Cancel(int cityId, int queueKey, bool money)
        {
            // The money flag goes out as "true" or "false", not as 1 or 0.
            SendAndWait(RequestBuilder.Build(MARCH_SUCCESS_CANCEL).AddParam("cid", cityId).AddParam("mkk", queueKey).AddParam("m", money.ToString().ToLowerInvariant()));
            // MarchReturn is raised right after the send, so listeners run whether or not the
            // server accepted the cancel.
            if (MarchReturn != null)
            {
                MarchReturn(); //запросить куст поддержки, защиты и т д
            }
        }

        /// <summary>
        /// Вернуть марш поддержки
        /// </summary>
        public void Return(int cityId, int queueKey)
        {
            SendAndWait(RequestBuilder.Build(MARCH_RETURN).AddParam("cid", cityId).AddParam("mkk", queueKey));
            // As with Cancel, MarchReturn is raised right after the request is sent.
            if (MarchReturn != null)
            {
                MarchReturn(); //запросить куст поддержки, защиты и т д
            }
        }

        /// <summary>
        /// Ускоренгие марша ресурсами
        /// </summary>
        public void Speedup(int cityId, int queueKey, int itemId, bool money)
        {
            // An item id and the money flag are both sent, so the item and the money choice reach
            // the server together.
            SendAndWait(RequestBuilder.Build(MARCH_SUCCESS_SPEED_UP_MARCH).AddParam("cid", cityId).AddParam("mkk", queueKey).AddParam("iid", itemId).AddParam("m", money.ToString().ToLowerInvariant()));
        }

        /// <summary>
        /// Отправления войск поддержки
        /// </summary>
        public void SendSupport(int cityId, Point point, Dictionary<ResourceType, int> resources)
        {
            // Sends resources, not units, under "rss", built by GetResourceArray.
            SendAndWait(RequestBuilder.Build(MARCH_SEND_SUPPORT).AddParam("cid", cityId).AddParam("x", point.X).AddParam("y", point.Y).AddParam("rss", GetResourceArray(resources)));
        }

        /// <summary>
        /// Возврат юнитов от полученной поддержки
        /// </summary>
        public void ReturnReinforce(int cityId, int key)
        {
            // The key goes under "rkk" for reinforcements and under "dkk" for defences in
            // ReturnDefence.
            SendAndWait(RequestBuilder.Build(MARCH_SUCCESS_REINFORCE_RETURN).AddParam("cid", cityId).AddParam("rkk", key));
        }

        /// <summary>
        /// Возврат юнитов из ваших дефнувшихся в игрока/союзника
        /// </summary>
        public void ReturnDefence(int cityId, int key)
        {
            SendAndWait(RequestBuilder.Build(MARCH_SUCCESS_DEFENCE_REMOVE).AddParam("cid", cityId).AddParam("dkk", key));
        }
    }
}
