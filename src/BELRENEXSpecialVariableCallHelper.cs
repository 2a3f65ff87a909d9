/*
 * Finds classes in the executing assembly that carry BELRENEXSpecialVariableCallAttribute, reads
 * the name each one declares, and creates instances of them as ExtraVariableBase.
 */
using System;
using System.Linq;
using System.Reflection;
using Fungus;


public static class BELRENEXSpecialVariableCallHelper
{

    public static Type[] GetAllVariables()
    {
        return  (from t in Assembly.GetExecutingAssembly().GetTypes()
                where t.GetCustomAttributes(typeof(BELRENEXSpecialVariableCallAttribute), false).Length > 0
                select t).ToArray(); 
    }

    public static string GetVariableName(Type variableClass)
    {
        // Gives an empty string for an untagged class; if several attributes match, the last one
        // read wins.
        string key = "";
        foreach(object attr in variableClass.GetCustomAttributes(false))
        {
            BELRENEXSpecialVariableCallAttribute thisAttr =   attr  as BELRENEXSpecialVariableCallAttribute;
            if (thisAttr != null)
            {
                key = thisAttr.VariableName;
            }
        }
        
        return key;
    }
    
    public static ExtraVariableBase CreateVariableInstance(Type varClass)
    {
        // The type needs a public parameterless constructor, and the cast throws
        // InvalidCastException if it does not derive from ExtraVariableBase.
        object classInstance = Activator.CreateInstance(varClass);
        return (ExtraVariableBase)(classInstance);
    }
}
