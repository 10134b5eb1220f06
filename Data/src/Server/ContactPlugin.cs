/*
 * Keeps contact-list changes and contact lookups in step with the server. Four request methods
 * send act.* keys with user ids through SendAndWait, and four subscribed handlers turn cnt.*
 * messages into events. The add, delete and update messages all feed the single ContactsChanged
 * event, told apart by an UpdateTypes value. The cnt.nfo message yields a UserData on ContactInfo.
 */
using System.Collections.Generic;
using Data;

namespace Server
{

    public class ContactPlugin : BasePlugin
    {

        public const string CONTACT_ADDED = "cnt.add";

        public const string CONTACT_DELETED = "cnt.del";

        public const string CONTACT_INFO = "cnt.nfo";

        public const string CONTACT_UPDATED = "cnt.upd";

        public const string ADD_CONTACT = "act.cna";

        public const string DELETE_CONTACT = "act.cnd";

        public const string LOAD_CONTACT = "act.cnl";

        public const string UPDATE_CONTACT = "act.cnu";

        public ContactPlugin(ServerController server)
        {
            server.AddServerEventListener(CONTACT_ADDED, this.ContactAddedHandler);
            server.AddServerEventListener(CONTACT_DELETED, this.ContactDeletedHandler);
            server.AddServerEventListener(CONTACT_UPDATED, this.ContactUpdatedHandler);
            server.AddServerEventListener(CONTACT_INFO, this.ContactInfoHandler);
        }

        /// <summary>
        /// Subscribers receive the change kind first, so one handler can apply adds, removes and
        /// updates to a local list.
        /// </summary>
        public event UpdateHandler<ContactEventData> ContactsChanged;

        public event ParameterHandler<UserData> ContactInfo;

        private void ContactAddedHandler(SocketEventData data)
        {
            if (this.ContactsChanged != null)
                this.ContactsChanged(UpdateTypes.Add, new ContactEventData(data));
        }

        private void ContactDeletedHandler(SocketEventData data)
        {
            if (this.ContactsChanged != null)
                this.ContactsChanged(UpdateTypes.Remove, new ContactEventData(data));
        }

        private void ContactUpdatedHandler(SocketEventData data)
        {
            if(this.ContactsChanged != null)
                this.ContactsChanged(UpdateTypes.Update, new ContactEventData(data));
        }

        /// <summary>
        /// Only the nested usr object of the payload is used to build the UserData.
        /// </summary>
        private void ContactInfoHandler(SocketEventData data)
        {
            if (this.ContactInfo != null)
                this.ContactInfo(new UserData(data.Data["usr"]));
        }

        /// <summary>
        /// All four fields are sent as given, with no local checks on empty values.
        /// </summary>
        public void AddContact(int userId, string name, string description, string photoUrl)
        {
            this.SendAndWait(RequestBuilder.Build(ADD_CONTACT)
                .AddParam("uid", userId)
                .AddParam("n", name)
                .AddParam("d", description)
                .AddParam("p", photoUrl));
        }

        /// <summary>
        /// Wraps the single id in a one-item list, so single and bulk deletes send the same ckk
        /// array shape.
        /// </summary>
        public void DeleteContact(int userIds)
        {
            this.DeleteContacts(new List<int> { userIds });
        }

        /// <summary>
        /// The ids go out as one ckk array via GetKeysArray, so many contacts are removed in one
        /// request.
        /// </summary>
        public void DeleteContacts(List<int> userIds)
        {
            this.SendAndWait(RequestBuilder.Build(DELETE_CONTACT)
                .AddParam("ckk", GetKeysArray(userIds)));
        }

        public void LoadContact(int userId)
        {
            this.SendAndWait(RequestBuilder.Build(LOAD_CONTACT)
                .AddParam("uid", userId));
        }

        public void UpdateContact(int userId, string description)
        {
            this.SendAndWait(RequestBuilder.Build(UPDATE_CONTACT)
                .AddParam("uid", userId)
                .AddParam("d", description));
        }		

    }
	
}
