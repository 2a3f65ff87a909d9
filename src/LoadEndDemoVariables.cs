using CalithaLib;
using Fungus;

public class LoadEndDemoVariables : CommandVariableBase
{
}
