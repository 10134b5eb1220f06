/*
 * Holds a map bookmark whose kingdom, key, type and point are copied from JSON into public fields
 * at construction and again after each Update, while name, description and user are read live.
 * BookmarkEventData builds one bookmark per entry of a socket event's "bkm" array.
 */
using Server;
using System.Collections.Generic;
using SimpleJson;

namespace Data
{
    public class BookmarkData : BaseData
    {
        public int KingdomId;
        public int Key;
        public int Type;
        /// <summary>
        /// Starts as a new Point. If the data has no user, or the user has no location,
        /// InitBookmark leaves the current value in place, including a point set by an earlier
        /// load.
        /// </summary>
        public Point Point = new Point();

        public BookmarkData(JSONNode data)
            : base(data)
        {
            InitBookmark();
        }

        public string Name
        {
            get { return GetCachedString("n"); }
        }

        public string Description
        {
            get { return GetCachedString("m"); }
        }

        public UserData User
        {
            get { return this.GetCached<UserData>("usr"); }
        }

        private void InitBookmark()
        {
            KingdomId = GetCachedInt("kid");
            Key = GetCachedInt("bkk");
            Type = GetCachedInt("bt");

            var user = User;
            if (user == null)
                return;

            var location = user.Location;
            if (location == null)
                return;

            Point = location.Point;
        }

        public override void Update(BaseData data)
        {
            base.Update(data);
            InitBookmark();
        }
    }

    public class BookmarkEventData
    {
        public readonly List<BookmarkData> List = new List<BookmarkData>();

        public BookmarkEventData(SocketEventData data)
        {
            var array = data.GetArray("bkm");
            if (array == null)
                return;

            foreach (var node in array)
            {
                List.Add(new BookmarkData(node));
            }
        }
    }
}
