/*
 * Mirrors server contact add, update and remove events into User.Contacts and looks up single
 * users, caching each answer by id. Only one lookup may be outstanding: GetUserInfo stores the
 * callback, and the next ContactInfo event caches the user, calls the callback and clears it.
 */
using System;
using System.Collections.Generic;
using Data;

public class ContactsManager : BaseManager
{
	private Action<UserData> _callbackAction;
	private Dictionary<int, UserData> _cachedUsers = new Dictionary<int, UserData>();
	
	public ContactsManager()
	{
		Core.Server.Contacts.ContactsChanged += ContactsChangedHandler;
		Core.Server.Contacts.ContactInfo += UserInfoHandler;
	}
	
	public event UpdateHandler<List<int>> ContactsChanged;

	private void ContactsChangedHandler(UpdateTypes type, ContactEventData data)
	{
		var contacts = new List<int>();
		foreach (var contactData in data.List)
		{
			switch (type)
			{
				case UpdateTypes.Add:
					User.Contacts[contactData.Id] = contactData;
					break;
				case UpdateTypes.Update:
					if (User.Contacts.ContainsKey(contactData.Id))
					{
						User.Contacts[contactData.Id].Update(contactData);
					}
					break;
				case UpdateTypes.Remove:
					if (User.Contacts.ContainsKey(contactData.Id))
					{
						User.Contacts.Remove(contactData.Id);
					}
					break;
			}
			// Every id in the batch is reported, including ids ignored because they were not
			// present for an update or a removal.
			contacts.Add(contactData.Id);
		}
		if (ContactsChanged != null)
		{
			ContactsChanged(type, contacts);
		}
	}

	private void UserInfoHandler(UserData data)
	{
		_cachedUsers.Add(data.Id, data);
		if (_callbackAction != null)
		{
			_callbackAction(data);
		}
		_callbackAction = null;
	}
	
	public void GetUserInfo(int uid, Action<UserData> callback)
	{
		// A second request before the first reply throws. A cache hit calls back at once, with no
		// server round trip.
		if (_callbackAction != null)
		{
			throw new Exception("Userinfo command was already send!");
		}
		if (_cachedUsers.ContainsKey(uid))
		{
			callback.Invoke(_cachedUsers[uid]);
			return;
		}
		_callbackAction = callback;
		Core.Server.Contacts.LoadContact(uid);
	}
}
