using System;

/// <summary>
/// Bank statistics sent to the server: what made the player open the bank (the trigger and the
/// ids of what was being bought), and which offer was picked or that the bank was closed. One
/// internal transaction id ties the events of one visit to the bank together.
/// </summary>
public static class BillingStatistics
{
    private const int ActionSelect = 1;
    private const int ActionClose = 2;

    private static DepositTriggerType _triggerType = DepositTriggerType.None;
    private static string[] _triggerIds = new string[0];

    public static string InternalTransactionId { get; private set; }

    /// <summary>
    /// Remembers what the player was doing when the gold ran short; sent with the next
    /// DepositTriggerEvent.
    /// </summary>
    public static void SetTriggerType(DepositTriggerType triggerType, params string[] triggerIds)
    {
        _triggerType = triggerType;
        _triggerIds = triggerIds ?? new string[0];
    }

    /// <summary>
    /// The bank opens: starts a new transaction id and sends the remembered trigger, then forgets
    /// it.
    /// </summary>
    public static void DepositTriggerEvent()
    {
        InternalTransactionId = Guid.NewGuid().ToString("N");
        Core.Server.Bank.DepositTrigger(InternalTransactionId, (int)_triggerType, _triggerIds);
        SetTriggerType(DepositTriggerType.None);
    }

    public static void DepositTriggerEvent(DepositTriggerType triggerType)
    {
        SetTriggerType(triggerType);
        DepositTriggerEvent();
    }

    public static void BankWindowSelectEvent(string offerId, int position)
    {
        Core.Server.Bank.BankWindow(InternalTransactionId, offerId, position, PlayerLocation(), ActionSelect);
    }

    public static void BankWindowCloseEvent()
    {
        Core.Server.Bank.BankWindowClose(InternalTransactionId, PlayerLocation(), ActionClose);
    }

    /// <summary>
    /// The offer the player is about to pay for, with its store price, currency and old price.
    /// </summary>
    public static void SendTransactionEvent_v2(string offerId, int position, string price, string currency, string oldPrice)
    {
        Core.Server.Bank.SendTransaction(InternalTransactionId, offerId, position, price, currency, oldPrice);
    }

    /// <summary>
    /// Where the player is: the city or the world map.
    /// </summary>
    private static string PlayerLocation()
    {
        return Core.Game.User != null && Core.Game.User.CurrentCity != null ? "city" : "world";
    }
}
