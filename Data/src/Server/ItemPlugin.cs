/*
 * Connects the item inventory to the game server. The constructor maps three server push events
 * (add, update and delete) onto the one ItemsChanged delegate, using UpdateTypes to tell them
 * apart. The request methods build "act." requests with RequestBuilder and send them through
 * SendAndWait.
 */
using System.Collections.Generic;
using UnityEngine;
using Braredex.Vikings.Server.API;
using Braredex.Vikings.Server.API.Dictionary;
using SimpleJson;

namespace Server
{
    public class ItemPlugin : BasePlugin
    {
        #region Const values for Server events
        /// <summary>
        /// Принять новый Итем 
        /// </summary>
        public const string ITEM_ADD = "itm.add";
        /// <summary>
        /// обновить кол-во итема
        /// </summary>
        public const string ITEM_UPDATE = "itm.upd";
        /// <summary>
        /// удалить итем
        /// </summary>
        public const string ITEM_DELETE = "itm.del";
              
        #endregion

        #region Const values for request events

        public const string SUCCUSS_ITEM_BUY = "act.itb";
        public const string SUCCESS_ITEM_USE = "act.itu";
        public const string SUCCESS_APPLY_SKIN = "act.cts";
        public const string ITEM_CHEST_APPLY = "itm.chs";
        public const string ITEM_EVENT_BUY = "itm.chs";

        /// <summary>
        /// Этот ивент является ответом после исользования Класет Assession
        /// </summary>
        public const string SKINS_UPDATE = "cty.csu";

        #endregion 


        /// <summary>
        /// ItemsChanged is a public delegate field, not an event, so outside code can assign it
        /// with = or invoke it directly.
        /// </summary>
        public UpdateHandler<Data.ItemEventData> ItemsChanged;

        public ItemPlugin(ServerController server)
        {
            server.AddServerEventListener(ITEM_ADD, ItemAddHandler);
            server.AddServerEventListener(ITEM_UPDATE, ItemUpdateHandler);
            server.AddServerEventListener(ITEM_DELETE, ItemDeleteHandler);
        }

        private void ItemAddHandler(SocketEventData data)
        {
            if (ItemsChanged != null)
            {
                // Unlike the hero handlers, this passes the whole SocketEventData to
                // ItemEventData, not just data.Data.
                ItemsChanged(UpdateTypes.Add, new Data.ItemEventData(data));
            }
        }

        private void ItemUpdateHandler(SocketEventData data)
        {
            if (ItemsChanged != null)
            {
                ItemsChanged(UpdateTypes.Update, new Data.ItemEventData(data));
            }
        }

        private void ItemDeleteHandler(SocketEventData data)
        {
            if (ItemsChanged != null)
            {
                ItemsChanged(UpdateTypes.Remove, new Data.ItemEventData(data));
            }
        }

        /// <summary>
        /// Покупка итема
        /// </summary>
        public void BuyItem(int id, bool money = true)
        {
            // money defaults to true, so BuyItem(5) sends iid=5 and m=1. The purchase carries no
            // city id.
            SendAndWait(RequestBuilder.Build(SUCCUSS_ITEM_BUY).AddParam("iid", id).AddParam("m", money ? 1 : 0));
        }

        /// <summary>
        /// Использование итема
        /// </summary>
        public void UseItem(int cityId, int id)
        {
            SendAndWait(RequestBuilder.Build(SUCCESS_ITEM_USE).AddParam("cid", cityId).AddParam("iid", id));
        }

        /// <summary>
        /// Надеть или снять скин(валькирию)
        /// </summary>
        public void ApplySkin(int cityId, int id)
        {
            // The item id is sent under the key "sid", not "iid".
            SendAndWait(RequestBuilder.Build(SUCCESS_APPLY_SKIN).AddParam("cid", cityId).AddParam("sid", id));
        }


    }
}
