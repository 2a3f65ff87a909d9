/*
 * Finds command classes tagged with BELRENEXExtensionParseCallAttribute and reads the parse key
 * and variable pair stored on that attribute. CallGenericCreateCommand uses that pair to choose
 * between two reflective calls. If the pair names a variable type, it closes
 * BELRENEXCommandConverter.CreateCommnad over both the command type and the variable type and
 * passes it the converter info and the row. Otherwise it closes
 * ConverterInfo.AddCommandToCurrentBlock over the command type alone and calls it on the converter
 * info.
 */
using System;
using System.Linq;
using System.Reflection;
using Fungus;

public static class BELRENEXExtensionParseCallHelper
{
    public static void CallGenericCreateCommand(Type commandType, ref ConverterInfo cInfo, string[] row)
    {
        // The pair comes from the first matching attribute on the class, so its VariableType
        // decides which reflective path runs.
        ParseVariablePair parsePair = GetParseKeyVariablePair(commandType);
 
        if (parsePair.VariableType != null)
        {
            // CreateCommnad is looked up only as a public static method, and its generic
            // parameters are filled in command-then-variable order.
            MethodInfo method = typeof(BELRENEXCommandConverter).GetMethod(
                "CreateCommnad",
                BindingFlags.Static | BindingFlags.Public 
            ).MakeGenericMethod(
                new Type[]{
                    commandType,
                    parsePair.VariableType
                }
            );

            // The row is passed as the second argument unchanged, so the converter reads the
            // parsed row cells itself.
            object[] parameters = new object[]{cInfo, row};

            if(method == null)
            {
                UnityEngine.Debug.LogError ("Generic Create command null wat");
            }

            if(parameters == null)
            {
                UnityEngine.Debug.LogError ("Param null wat");
            }

            if(parameters[0] == null)
            {
                UnityEngine.Debug.LogError ("Param 0 null wat");
            }

            if(parameters[1] == null)
            {
                UnityEngine.Debug.LogError ("Param 1 null wat");
            }
    
            method.Invoke(null, parameters);
            // Reflection writes ref arguments back into the argument array, so reading slot 0
            // picks up a ConverterInfo that CreateCommnad replaced, if it takes one by ref.
            cInfo = parameters[0] as ConverterInfo;
        }else{
            // Without a variable type, no row data is used: the command is added to the current
            // block with its default field values.
            MethodInfo method = typeof(ConverterInfo).GetMethod(
                "AddCommandToCurrentBlock"
            ).MakeGenericMethod(
                new Type[]{
                    commandType
                }
            );

            method.Invoke(cInfo, null);
        }
    }

    /// <summary>
    /// Builds an instance with the public parameterless constructor, then calls its public instance
    /// TestAttrPrint with no arguments.
    /// </summary>
    public static void InvokeParseMethod(Type commandClass)
    {
        MethodInfo TestAttrPrint = commandClass.GetMethod("TestAttrPrint");
        object classInstance = Activator.CreateInstance(commandClass);
        TestAttrPrint.Invoke(classInstance, null);
    }

    /// <summary>
    /// Stops at the first matching attribute and returns null when the class carries none.
    /// </summary>
    public static ParseVariablePair GetParseKeyVariablePair(Type commandClass)
    {
        ParseVariablePair keyPair = null;

        foreach(object attr in commandClass.GetCustomAttributes(false))
        {
            BELRENEXExtensionParseCallAttribute thisAttr = attr  as BELRENEXExtensionParseCallAttribute;
            if (thisAttr != null)
            {
                keyPair = thisAttr.ParseKeyVariablePair;

                break;
            }
        }
               
        return keyPair;
    }

    /// <summary>
    /// Unlike the pair lookup this does not break, so if several attributes match, the last one
    /// read wins; an untagged class gives an empty string.
    /// </summary>
    public static string GetParseKey(Type commandClass)
    {
        string key = "";
        foreach(object attr in commandClass.GetCustomAttributes(false))
        {
            BELRENEXExtensionParseCallAttribute thisAttr = attr  as BELRENEXExtensionParseCallAttribute;
            if (thisAttr != null)
            {
                key = thisAttr.ParseKey;
            }
        }
        
        return key;
    }

    /// <summary>
    /// Only the executing assembly is scanned, and inherited attributes are ignored, so a subclass
    /// of a tagged command is not listed unless it is tagged itself.
    /// </summary>
    public static Type[] GetAllCommands()
    {
        return  (from t in Assembly.GetExecutingAssembly().GetTypes()
                where t.GetCustomAttributes(typeof(BELRENEXExtensionParseCallAttribute), false).Length > 0
                select t).ToArray(); 


    }
}
