// base interface for all extra variables

public interface IExtraVariable
{
    /// <summary>
    /// Returns a string that each implementation produces for its variable.
    /// </summary>
    string ProcessVariable();
}
