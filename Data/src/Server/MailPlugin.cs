/*
 * Handles mail and private dialogs between the client and the server. The constructor registers
 * eight server push events. Mail-counter and dialog pushes wrap data.Data, while report pushes
 * (add, open and remove) wrap the whole SocketEventData. Each is raised through a ParameterHandler
 * event with no UpdateTypes, so every kind of change needs its own event. The request methods send
 * through SendAndWait. The two list-based methods return early on an empty list, and the
 * single-key MarkRead overload reuses the list path.
 */
using Braredex.Vikings.Server.API;

namespace Server
{
    /// <summary>
    /// Events are raised only when subscribers exist, so pushes received before subscription are
    /// not replayed.
    /// </summary>
    public class MailPlugin : BasePlugin
    {
        #region Request constants
        /// <summary>
        /// Отправка сообщении
        /// </summary>
        public const string MAIL_SEND = "act.mls";
        /// <summary>
        /// Прочитать почту по ключу
        /// </summary>
        public const string MAIL_READ_KEYS = "act.mlr";
        /// <summary>
        /// Прочитать группу почты
        /// </summary>
        public const string MAIL_READ_GROUPS = "act.mgr";
        /// <summary>
        /// Запрос на получение дилогов диалогов определенного пользователя
        /// </summary>
        public const string MAIL_PRIVATE_LOAD = "act.mpl";
        /// <summary>
        /// Запрос на загрузку почты
        /// </summary>
        public const string MAIL_LOAD = "act.obm";
        /// <summary>
        /// Удаление сообщений по ключу
        /// </summary>
        public const string MAIL_DELETE_KEYS = "act.mld";
        /// <summary>
        /// Удаление сообшений по группе
        /// </summary>
        public const string MAIL_DELETE_GROUP = "act.mgd";
        /// <summary>
        /// Запрос диалогов
        /// </summary>
        public const string MAIL_LOAD_DIALOGS = "act.mpi";
        /// <summary>
        /// Запрос на дополнительную загрузку сообщений диалога. Нужно чтобы выяснить ключи, что бы запросить эти посты.Если ключей нет, то надо выдать сообщение что на сервере нет таких писем.
        /// </summary>
        public const string USER_PRIVATE_MAIL_LOAD = "act.mps";
        #endregion

        #region Event constants

        /// <summary>
        /// Количество непрочитанных писем
        /// </summary>
        public const string COUNTER_ADD = "mlc.add";
        /// <summary>
        /// Обновление информации о количестве непрочитанных писем
        /// </summary>
        public const string COUNTER_UPDATE = "mlc.upd";
        /// <summary>
        /// О том, что тебе пришло приватное сообщение/диалог
        /// </summary>
        public const string PRIVATE_ADD = "prv.add";
        /// <summary>
        /// Обновление приватного сообщения/диалога
        /// </summary>
        public const string PRIVATE_UPDATE = "prv.upd";
        /// <summary>
        /// Загрузка приватного сообщения/диалога
        /// </summary>
        public const string PRIVATE_LOAD = "prv.msg";

        /// <summary>
        /// Добавление сообщении
        /// </summary>
        public const string MAIL_ADD = "mal.add";
        /// <summary>
        /// Открытие сообщении
        /// </summary>
        public const string MAIL_OPEN = "mal.opn";
        /// <summary>
        /// Удаление сообщении
        /// </summary>
        public const string MAIL_REMOVE = "mal.rmv";
        #endregion

        /// <summary>
        /// Counter add and counter update are both routed to CounterChanged, so subscribers cannot
        /// tell a new counter from an updated one.
        /// </summary>
        public MailPlugin(ServerController server)
        {
            //Mail
            server.AddServerEventListener(COUNTER_ADD, MailCounterAddHandler);
            server.AddServerEventListener(COUNTER_UPDATE, MailCounterUpdateHandler);
            server.AddServerEventListener(PRIVATE_ADD, DialogsAddHandler);
            server.AddServerEventListener(PRIVATE_UPDATE, DialogUpdateHandler);
            server.AddServerEventListener(PRIVATE_LOAD, DialogLoadHandler);

            //Reports
            server.AddServerEventListener(MAIL_ADD, MailAddHandler);
            server.AddServerEventListener(MAIL_OPEN, MailOpenHandler);
            server.AddServerEventListener(MAIL_REMOVE, MailRemoveHandler);
        }

        /// <summary>
        /// CounterChanged carries the unread-letter count and is raised for both counter add and
        /// counter update pushes.
        /// </summary>
        public event ParameterHandler<Data.MailCounterEventData> CounterChanged;       //кол-во непрочитанных писем
        public event ParameterHandler<Data.MailDialogEventData> DialogsAdd;            //о том, что тебе пришло приватное сообщение/диалог
        public event ParameterHandler<Data.MailDialogEventData> DialogUpdate;          //обновление приватного сообщения/диалога
        /// <summary>
        /// Dialog loads use MailDialogLoadData, while dialog add and update share
        /// MailDialogEventData.
        /// </summary>
        public event ParameterHandler<Data.MailDialogLoadData> DialogLoad;          //загрузка приватного сообщения/диалога 

        /// <summary>
        /// The three report events share MailReportEventData, which is built from the whole
        /// SocketEventData rather than from data.Data.
        /// </summary>
        public event ParameterHandler<Data.MailReportEventData> MailAdd;               //Письмо
        public event ParameterHandler<Data.MailReportEventData> MailOpen;              //Письмо
        public event ParameterHandler<Data.MailReportEventData> MailRemove;            //Письмо

        private void MailCounterAddHandler(SocketEventData data)
        {
            if (CounterChanged != null)
            {
                // A fresh MailCounterEventData is built on each push, so subscribers never share
                // an instance between calls.
                CounterChanged(new Data.MailCounterEventData(data.Data));
            }
        }

        private void MailCounterUpdateHandler(SocketEventData data)
        {
            if (CounterChanged != null)
            {
                CounterChanged(new Data.MailCounterEventData(data.Data));
            }
        }

        private void DialogsAddHandler(SocketEventData data)
        {
            if (DialogsAdd != null)
            {
                DialogsAdd(new Data.MailDialogEventData(data.Data));
            }
        }

        private void DialogUpdateHandler(SocketEventData data)
        {
            if (DialogUpdate != null)
            {
                DialogUpdate(new Data.MailDialogEventData(data.Data));
            }
        }

        private void DialogLoadHandler(SocketEventData data)
        {
            if (DialogLoad != null)
            {
                DialogLoad(new Data.MailDialogLoadData(data.Data));
            }
        }

        private void MailAddHandler(SocketEventData data)
        {
            if (MailAdd != null)
            {
                MailAdd(new Data.MailReportEventData(data));
            }
        }

        private void MailOpenHandler(SocketEventData data)
        {
            if (MailOpen != null)
            {
                MailOpen(new Data.MailReportEventData(data));
            }
        }

        private void MailRemoveHandler(SocketEventData data)
        {
            if (MailRemove != null)
            {
                MailRemove(new Data.MailReportEventData(data));
            }
        }

        public void SendMessage(int userId, string title, string message)
        {
            // The recipient goes under "uid", the title under "t" and the body under "m". Here "m"
            // holds text, not the 0/1 money flag it carries elsewhere.
            SendAndWait(RequestBuilder.Build(MAIL_SEND).AddParam("uid", userId).AddParam("t", title).AddParam("m", message));
        }

        public void RequestDialogs(MailGroup group, int startIndex, int count)
        {
            // The group is sent as its enum integer under "gid", with startIndex under "f" and
            // count under "c", exactly as given.
            SendAndWait(RequestBuilder.Build(MAIL_LOAD_DIALOGS).AddParam("gid", (int)group).AddParam("f", startIndex).AddParam("c", count));
        }

        public void LoadDialog(MailGroup group, int key, int startIndex, int count)
        {
            SendAndWait(RequestBuilder.Build(MAIL_PRIVATE_LOAD).AddParam("mkk", key).AddParam("f", startIndex).AddParam("c", count));
        }

        public void MarkRead(MailGroup group, System.Collections.Generic.List<int> keys)
        {
            // An empty list returns without sending any request. A null list throws when Count is
            // read.
            if (keys.Count == 0) return;
            // GetKeysArray converts the key list into the form placed under "k".
            SendAndWait(RequestBuilder.Build(MAIL_READ_KEYS).AddParam("gid", (int)group).AddParam("k", GetKeysArray(keys)));
        }

        public void MarkRead(MailGroup group, int key)
        {
            // A single key is wrapped in a one-element list, so it follows the same empty check
            // and request as the list overload.
            MarkRead(group, new System.Collections.Generic.List<int>() { key });
        }

        public void RemoveKeys(MailGroup group, System.Collections.Generic.List<int> keys)
        {
            if (keys.Count == 0) return;
            // Keys for deletion go under "mkk", not under the "k" used by MarkRead. An empty list
            // again sends nothing.
            SendAndWait(RequestBuilder.Build(MAIL_DELETE_KEYS).AddParam("gid", (int)group).AddParam("mkk", GetKeysArray(keys)));
        }

        public void LoadMail(int key, MailGroup group)
        {
            // The parameters come in the order key then group, the reverse of RemoveKeys and
            // MarkRead.
            SendAndWait(RequestBuilder.Build(MAIL_LOAD).AddParam("mkk", key).AddParam("gid", (int)group));
        }

        public void LoadUserDialog(int uid, int countFromEnd)
        {
            // The user id is sent under "sid" and countFromEnd under "c".
            SendAndWait(RequestBuilder.Build(USER_PRIVATE_MAIL_LOAD).AddParam("sid", uid).AddParam("c", countFromEnd));
        }

    }
}
