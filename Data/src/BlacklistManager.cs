/*
 * Mirrors server blacklist events into User.BlacklistUsers and raises BlacklistChanged with the
 * affected ids. It also fetches per-user info on demand: GetUserInfo answers from a cache or sends
 * one request and keeps the callback, and UserInfoHandler caches the reply and invokes that
 * callback. Only one info request may be pending at a time.
 */
using Data;
using System.Collections.Generic;

public class BlacklistManager : BaseManager
{
    public event UpdateHandler<List<int>> BlacklistChanged;
    Dictionary<int, UserData> _cachedUsers = new Dictionary<int, UserData>();
	
    public BlacklistManager()
    {

        Core.Server.BlackList.BlacklistUpdateEvent += UpdateHandler;
        Core.Server.BlackList.BlacklistInfoEvent += UserInfoHandler;
    }

    System.Action<UserData> _callBackAction;
    private void UserInfoHandler(UserData data)
    {
        // Dictionary.Add throws if this id is already cached.
        _cachedUsers.Add(data.Id, data);

        if (_callBackAction!=null)
        {
            _callBackAction(data);  
        }

        // Clearing the callback lets the next GetUserInfo send a new request.
        _callBackAction = null;
    }


    private void UpdateHandler(UpdateTypes type, BlacklistUserEventData userData)
    {
        List<int> uids = new List<int>();

        foreach (BlacklistUserData data in userData.List)
        {
            switch (type)
            {
                case UpdateTypes.Add:
                    Core.Game.User.BlacklistUsers[data.Id] = data;
                    break;

                case UpdateTypes.Update:
                    if (Core.Game.User.BlacklistUsers.ContainsKey(data.Id))
                    {
                        Core.Game.User.BlacklistUsers[data.Id].Update(data);
                    }
                    break;
                case UpdateTypes.Remove:
                    if (Core.Game.User.BlacklistUsers.ContainsKey(data.Id))
                    {
                        Core.Game.User.BlacklistUsers.Remove(data.Id);
                    }
                    break;
            }

            // Each id is reported, even when Update or Remove found no matching entry.
            uids.Add(data.Id);
        }

        if (BlacklistChanged != null)
        {
            BlacklistChanged(type, uids);
        }
    }

    public void GetUserInfo(int uid, System.Action<UserData> callback)
    {
 
        // This check runs before the cache lookup, so even cached users throw while a request is
        // pending.
        if (_callBackAction != null)
        {
            throw new System.Exception("Userinfo command was already send!");
        }
        if (_cachedUsers.ContainsKey(uid))
        {
            callback(_cachedUsers[uid]);
        }
        else
        {
            _callBackAction = callback;
            Core.Server.BlackList.LoadBlackuser(uid);
        }
    }
}
