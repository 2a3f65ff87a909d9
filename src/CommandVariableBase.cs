public class CommandVariableBase
{
    public virtual void SetConfig(ref ConverterInfo conv_config, string[] config)
    {
    }
    public virtual bool Pass
    {
        get { return true; }
    }
    public virtual string ToCommand()
    {
        return "";
    }
}
