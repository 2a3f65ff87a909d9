/*
 * Defines a class attribute that tags a type with a parse key and an optional type, both held in a
 * ParseVariablePair that the attribute's properties read through.
 */
using UnityEngine;
using System;

public class ParseVariablePair
{
    public string ParseKey{get{return parseKey;}}
    public Type VariableType{get{return variableType;}}

    string parseKey="";
    Type variableType;
    public ParseVariablePair(string _parseKey, Type _variableType = null)
    {
        this.parseKey = _parseKey;
        this.variableType = _variableType;
    }
}

/// <summary>
/// Only one per class is allowed, and subclasses do not inherit it.
/// </summary>
[AttributeUsage(AttributeTargets.Class, AllowMultiple = false, Inherited = false)]
public sealed class BELRENEXExtensionParseCallAttribute : Attribute
{
    public string ParseKey { get { return ParseKeyVariablePair.ParseKey; } }
    public Type VariableType { get { return ParseKeyVariablePair.VariableType; } }
    public ParseVariablePair ParseKeyVariablePair { get { return parseKeyVariablePair; } }

    ParseVariablePair parseKeyVariablePair;
    public BELRENEXExtensionParseCallAttribute(string _parseKey, Type variableBase = null)
    {
        // The conditional passes variableBase unchanged, so a null type stays null.
        this.parseKeyVariablePair = new ParseVariablePair(_parseKey,variableBase !=null ? variableBase : null);
    }


}
