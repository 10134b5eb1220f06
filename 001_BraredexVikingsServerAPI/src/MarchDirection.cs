namespace Braredex.Vikings.Server.API
{
    /// <summary>
    /// Values come from position: Forward 1, Waiting 2, Mining 3, Backward 4, AssaultWait 5.
    /// </summary>
    public enum MarchDirection
    {
        Undefined,
        Forward,    // Туда
        Waiting,    // Ждем обработки
        Mining,     // Сбор ресурсов
        Backward,   // Обратно
        AssaultWait // Ждет окончания штурма
    }
}
