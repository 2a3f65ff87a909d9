// base interface for all recoverable characters

public interface IRecoverable
{
    bool Recoverable { get; set; }

    /// <summary>
    /// WillRecover is a query kept separate from the settable Recoverable flag.
    /// </summary>
    bool WillRecover();
}
