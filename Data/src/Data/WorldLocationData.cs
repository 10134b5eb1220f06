/*
 * Pairs a map point with its location data and the time it was received, and compares it with the
 * current user's city.
 */
namespace Data
{
    public class WorldLocationData
    {
        #region Variables

        private BookmarkData _bookmark;

        #endregion

        public WorldLocationData(Point pt, LocationData data, float updateTime)
        {
            Point = pt;
            Data = data;
            UpdateTime = updateTime;
        }

        public Point Point { get; private set; }
        public LocationData Data { get; private set; }

        public BookmarkData Bookmark
        {
            get
            {
                // The bookmark is looked up on first access and cached; a null result is looked up
                // again on the next access.
                if (_bookmark == null)
                {
                    _bookmark = DataHelper.GetBookmark(Point);
                }

                return _bookmark;
            }
        }

        public bool IsMyLocation
        {
            // Compares the location data's own point, not the Point passed in.
            get { return Data.Point == Core.Game.User.CurrentCity.Point; }
        }

        public bool IsMyKingdom
        {
            // The point's Z is compared with the current city's kingdom id.
            get { return Point.Z == Core.Game.User.CurrentCity.KingdomId; }
        }

        public float UpdateTime { get; private set; }
    }
}
