namespace Braredex.Vikings.Server.API
{
    /// <summary>
    /// Starts at 1, so the default 0 of an unset field matches no room type.
    /// </summary>
    public enum ChatRoomType
    {
        Public = 1,            // Обшая комната
        Alliance = 2,          // Альянс
        Custom = 3,
        // Names the client uses, added after the existing values: an alias shares the value of
        // the member it names, a new name takes a value after the highest existing one.
        Language = 4,
        PublicChatRoom = 5,
        Global = Public,
        World = Public,
    }
}
