// base interface for all revivable characters

public interface IRevivable
{
    bool Reviveable { get; set; }
    bool IsEnduring { get; set; }
    /// <summary>
    /// Read-only, unlike IsEnduring, which callers can also set.
    /// </summary>
    bool WillEndure { get; }
}
