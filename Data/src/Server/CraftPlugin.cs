/*
 * Drives material and armor crafting against the server. Request methods build act.* messages to
 * craft, speed up, cancel, complete and destroy, and subscribed handlers turn material, craft and
 * armor messages into typed events. Material messages and craft messages each feed one event, with
 * an UpdateTypes value for add, update or remove. Armor messages carry an arm array, which is
 * wrapped in ArrayData<ArmorData> with the receive time. ARMOR_DESTROY and CRAFT_SPEED_UP are both
 * request keys and subscribed server keys, so the same key is sent by a method and handled when it
 * arrives.
 */
using Braredex.Vikings.Server.API.Dictionary;
using Data;
using SimpleJson;

namespace Server
{

    public class CraftPlugin : BasePlugin
    {

        public const string MATERIAL_ADD = "mat.add";

        public const string MATERIAL_UPDATE = "mat.upd";

        public const string MATERIAL_DELETE = "mat.del";

        public const string CRAFT_ADD = "cft.add";

        public const string CRAFT_UPDATE = "cft.upd";

        public const string CRAFT_DELETE = "cft.del";

        public const string CRAFT_MATERIAL = "act.crm";

        public const string CRAFT_ARMOR = "act.crs";

        public const string CRAFT_CANCEL = "act.acc";

        public const string CRAFT_SPEED_UP = "act.asd";

        public const string ARMOR_DESTROY = "act.arr";

        public const string ARMOR_ADD = "arm.add";

        public const string ARMOR_REMOVE = "arm.del";

        public const string CRAFT_COMPLETE = "act.acm";

        public const string ARMOR_DESTROY_ON_HERO = "act.har2";

        /// <summary>
        /// There are ten subscriptions. The destroy key and the arm.del key both route to
        /// ArmorRemoveHandler, so both show up as a Remove on ArmorChanged.
        /// </summary>
        public CraftPlugin(ServerController server)
        {
            server.AddServerEventListener(MATERIAL_ADD, this.MaterialAddHandler);
            server.AddServerEventListener(MATERIAL_UPDATE, this.MaterialUpdateHandler);
            server.AddServerEventListener(MATERIAL_DELETE, this.MaterialDeleteHandler);
            server.AddServerEventListener(CRAFT_ADD, this.CraftAddHandler);
            server.AddServerEventListener(CRAFT_UPDATE, this.CraftUpdateHandler);
            server.AddServerEventListener(CRAFT_DELETE, this.CraftDeleteHandler);
            server.AddServerEventListener(ARMOR_DESTROY, this.ArmorRemoveHandler);
            server.AddServerEventListener(ARMOR_ADD, this.ArmorAddHandler);
            server.AddServerEventListener(ARMOR_REMOVE, this.ArmorRemoveHandler);
            server.AddServerEventListener(CRAFT_SPEED_UP, this.CraftSuccessSpeedUpHandler);
        }

        public event UpdateHandler<MaterialEventData> MaterialChanged;

        public event UpdateHandler<CraftEventData> CraftChanged;

        /// <summary>
        /// Raised only from the act.asd handler, always with UpdateTypes.Update, and separately
        /// from CraftChanged.
        /// </summary>
        public event UpdateHandler<CraftEventData> SuccessSpeedUp;

        public event UpdateHandler<ArrayData<ArmorData>> ArmorChanged;

        /// <summary>
        /// Raised locally by DestroyArmor with the armor id it was given, not from a server
        /// message.
        /// </summary>
        public event ParameterHandler<int> WaitingForDestroyArmor;

        /// <summary>
        /// A speed-up message is reported here and not on CraftChanged.
        /// </summary>
        private void CraftSuccessSpeedUpHandler(SocketEventData data)
        {
            if (this.SuccessSpeedUp != null)
                this.SuccessSpeedUp(UpdateTypes.Update, new CraftEventData(data));
        }

        /// <summary>
        /// The three material handlers differ only in the UpdateTypes value they pass.
        /// </summary>
        private void MaterialAddHandler(SocketEventData data)
        {
            if(this.MaterialChanged != null)
                this.MaterialChanged(UpdateTypes.Add, new MaterialEventData(data));
        }

        private void MaterialDeleteHandler(SocketEventData data)
        {
            if (this.MaterialChanged != null)
                this.MaterialChanged(UpdateTypes.Remove, new MaterialEventData(data));
        }

        private void MaterialUpdateHandler(SocketEventData data)
        {
            if (this.MaterialChanged != null)
                this.MaterialChanged(UpdateTypes.Update, new MaterialEventData(data));
        }

        private void CraftAddHandler(SocketEventData data)
        {
            if (this.CraftChanged != null)
                this.CraftChanged(UpdateTypes.Add, new CraftEventData(data));
        }

        private void CraftUpdateHandler(SocketEventData data)
        {
            if(this.CraftChanged != null)
                this.CraftChanged(UpdateTypes.Update, new CraftEventData(data));
        }

        private void CraftDeleteHandler(SocketEventData data)
        {
            if (this.CraftChanged != null)
                this.CraftChanged(UpdateTypes.Remove, new CraftEventData(data));
        }

        /// <summary>
        /// Every enum is sent as its integer value, and count passes on without local limits: count
        /// 5 sends c=5.
        /// </summary>
        public void CraftMaterial(int cityId, int count, MaterialType type, MaterialClassType classType, ObtainType obtainType)
        {
            this.SendAndWait(RequestBuilder.Build(CRAFT_MATERIAL)
                .AddParam("cid", cityId)
                .AddParam("mid", (int)type)
                .AddParam("oid", (int)obtainType)
                .AddParam("clid", (int)classType)
                .AddParam("c", count));
        }

        /// <summary>
        /// The materials JSONArray is attached as it is under mtr.
        /// </summary>
        public void CraftArmor(int cityId, int armorId, ObtainType obtainType, JSONArray materials)
		{
			this.SendAndWait(RequestBuilder.Build(CRAFT_ARMOR)
                .AddParam("cid", cityId)
                .AddParam("aid", armorId)
                .AddParam("oid", (int)obtainType)
                .AddParam("mtr", materials));
		}

        /// <summary>
        /// money true sends m=1 and false sends m=0; iid goes along with the craft key ckk.
        /// </summary>
        public void SpeedupCraft(int cityId, int craftKey, int itemId, bool money)
		{
			this.SendAndWait(RequestBuilder.Build(CRAFT_SPEED_UP)
                .AddParam("cid", cityId)
                .AddParam("ckk", craftKey)
                .AddParam("iid", itemId)
                .AddParam("m", money ? 1 : 0));
		}

        public void CancelCraft(int cityId, int craftKey)
		{
			this.SendAndWait(RequestBuilder.Build(CRAFT_CANCEL)
                .AddParam("cid", cityId)
                .AddParam("ckk", craftKey));
		}

        public void CompleteCraft(int cityId, int craftKey)
        {
            this.SendAndWait(RequestBuilder.Build(CRAFT_COMPLETE)
                .AddParam("cid", cityId)
                .AddParam("ckk", craftKey));
        }

        /// <summary>
        /// The armor id travels as akk. WaitingForDestroyArmor is raised after the SendAndWait
        /// call, using the id passed in rather than anything the server sends back.
        /// </summary>
        public void DestroyArmor(int cityId, int armorId)
        {
            this.SendAndWait(RequestBuilder.Build(ARMOR_DESTROY)
                .AddParam("cid", cityId)
                .AddParam("akk", armorId));
            if (this.WaitingForDestroyArmor != null)
                this.WaitingForDestroyArmor(armorId);
        }

        private void ArmorAddHandler(SocketEventData data)
        {
            if(this.ArmorChanged != null)
                this.ArmorChanged(UpdateTypes.Add, new ArrayData<ArmorData>(data.Data["arm"], data.ReceiveTime));
        }

        /// <summary>
        /// Handles both the destroy key and the arm.del key, and reads the same arm array as the
        /// add handler.
        /// </summary>
        private void ArmorRemoveHandler(SocketEventData data)
        {
            if (this.ArmorChanged != null)
                this.ArmorChanged(UpdateTypes.Remove, new ArrayData<ArmorData>(data.Data["arm"], data.ReceiveTime));
        }

        /// <summary>
        /// Sends a slot id sid with the city instead of an armor key.
        /// </summary>
        public void DestoryArmorOnHero(int cityId, int slotId)
        {
            this.SendAndWait(RequestBuilder.Build(ARMOR_DESTROY_ON_HERO)
                .AddParam("cid", cityId)
                .AddParam("sid", slotId));
        }
		
    }
	
}
