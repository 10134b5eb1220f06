/*
 * Links the player's account with Facebook data. Add, ChangeLoginID and UseFBAvatar send fbc and
 * fba requests through SendAndWait, and six subscribed handlers report what comes back. The
 * association results carry a FacebookEventData, while the add, has-id and change-id messages are
 * raised as EmptyHandler signals with no payload. ADD and CHANGE_USER_ID are both sent and
 * subscribed, so a message under either key raises OnAdd or ChangeUserId.
 */
using Data;

namespace Server
{

    public class FacebookPlugin : BasePlugin
    {

        public const string ADD = "fbc.add";

        public const string USE_FB_AVATAR = "fba.upd";

        public const string CHANGE_USER_ID = "fba.awp";

        public const string ASSOCIATION_SUCCESS = "fbc.sca";

        public const string ALREADY_ASSOCIATED = "fbc.ara";

        public const string OTHER_ASSOCIATED = "fbc.apa";

        public const string HAS_FB_ID = "fbc.cnl";

        public FacebookPlugin(ServerController server)
        {
            server.AddServerEventListener(ADD, this.AddHandler);
            server.AddServerEventListener(ASSOCIATION_SUCCESS, this.AssociationSuccessHandler);
            server.AddServerEventListener(ALREADY_ASSOCIATED, this.AlreadyAssociatedHandler);
            server.AddServerEventListener(OTHER_ASSOCIATED, this.OtherAssociatedHandler);
            server.AddServerEventListener(HAS_FB_ID, this.HasFacebookIdHandler);
            server.AddServerEventListener(CHANGE_USER_ID, this.ChangeUserIdHandler);
        }

        /// <summary>
        /// Raised when an fbc.add message arrives, which is the same key that Add sends.
        /// </summary>
        public event EmptyHandler OnAdd;

        public event ParameterHandler<FacebookEventData> OnSuccessAssociation;

        public event ParameterHandler<FacebookEventData> OnAlreadyAssociated;

        public event ParameterHandler<FacebookEventData> OnOtherAssociated;

        public event EmptyHandler OnHasFacebookId;

        public event EmptyHandler ChangeUserId;

        /// <summary>
        /// Only facebookId is required. Every optional field still goes over the wire with its
        /// default: leaving out city and birthday sends an empty ct and bd=0.
        /// </summary>
        public void Add(string facebookId, string userName = "", long birthday = 0, string city = "", string country = "", string email = "", string gender = "", int friendsCount = 0, string avatarURL = "")
        {
            this.SendAndWait(RequestBuilder.Build(ADD)
                .AddParam("fid", facebookId)
                .AddParam("fn", userName)
                .AddParam("bd", birthday)
                .AddParam("ct", city)
                .AddParam("cnt", country)
                .AddParam("em", email)
                .AddParam("gr", gender)
                .AddParam("fc", friendsCount)
                .AddParam("avu", avatarURL));
        }

        public void ChangeLoginID(string lid)
        {
            this.SendAndWait(RequestBuilder.Build(CHANGE_USER_ID)
                .AddParam("lid", lid));
        }

        /// <summary>
        /// The avatar flag goes first as av=1 or av=0, and it is 0 when left out.
        /// </summary>
        public void UseFBAvatar(string facebookId, bool useFBAvatar = false)
        {
            this.SendAndWait(RequestBuilder.Build(USE_FB_AVATAR)
                .AddParam("av", useFBAvatar ? 1 : 0)
                .AddParam("fid", facebookId));
        }

        /// <summary>
        /// The payload is ignored; subscribers learn only that the message arrived.
        /// </summary>
        private void ChangeUserIdHandler(SocketEventData data)
        {
            if (this.ChangeUserId != null)
                this.ChangeUserId();
        }

        private void AddHandler(SocketEventData data)
        {
            if(this.OnAdd != null)
                this.OnAdd();
        }

        /// <summary>
        /// The three association handlers build the same FacebookEventData from the whole message
        /// and differ only in which event they raise.
        /// </summary>
        private void AssociationSuccessHandler(SocketEventData data)
        {
            if (this.OnSuccessAssociation != null)
                this.OnSuccessAssociation(new FacebookEventData(data));
        }

        private void AlreadyAssociatedHandler(SocketEventData data)
        {
            if (this.OnAlreadyAssociated != null)
                this.OnAlreadyAssociated(new FacebookEventData(data));
        }

        private void OtherAssociatedHandler(SocketEventData data)
        {
            if (this.OnOtherAssociated != null)
                this.OnOtherAssociated(new FacebookEventData(data));
        }

        private void HasFacebookIdHandler(SocketEventData data)
        {
            if (this.OnHasFacebookId != null)
                this.OnHasFacebookId();
        }
    }
	
}
