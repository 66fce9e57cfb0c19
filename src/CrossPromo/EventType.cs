namespace CrossPromo
{
    /// <summary>
    /// What happened to a banner, as XPromoChannel.LogEvent reports it.
    /// </summary>
    public enum EventType
    {
        VIEW,
        CLOSE,
        CLICK,
        INSTALL
    }
}
