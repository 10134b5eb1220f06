namespace Server
{
    /// <summary>
    /// Kind of a queued socket event: a message or a connection change of the balancer or the game
    /// connection.
    /// </summary>
    public enum SocketEventType
    {
        BalancerMessage,
        BalancerConnected,
        BalancerDisconnected,
        BalancerError,
        GameMessage,
        SpaceMessage,
        GameConnected,
        GameDisconnected,
        GameError
    }
}
