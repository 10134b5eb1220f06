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
    }
}
