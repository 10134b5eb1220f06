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
        PublicChatRoom = 5,
        // The common tab's room: ChatPanel makes the first tab's room type 1.
        Language = Public,
        Global = Public,
        World = Public,
    }
}
