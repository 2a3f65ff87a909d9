/*
 * Config type named by the loadEndDemoScene parse attribute; it carries no fields.
 */
using Fungus;

public class LoadEndDemoVariables : CommandVariableBase
{
}
