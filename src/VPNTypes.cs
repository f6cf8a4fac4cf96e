namespace ObvoLix
{
    /// <summary>
    /// The component's connection states, handed to StateChange handlers. Nothing here reads a
    /// value, so none is declared.
    /// </summary>
    public enum StatesEnum
    {
    }

    /// <summary>
    /// The component's channel object, handed to handlers as an event argument.
    /// </summary>
    public class VPNChannel
    {
    }

    /// <summary>
    /// The component's user object, handed to handlers as an event argument.
    /// </summary>
    public class VPNUser
    {
    }

    /// <summary>
    /// The component's relay object, handed to handlers as an event argument.
    /// </summary>
    public class VPNRelay
    {
    }
}
