/// <summary>
/// An empty singleton class whose behavior all comes from BELRENEXSingletonBase.
/// </summary>
public class GirlsController : BELRENEXSingletonBase<GirlsController>
{
}
