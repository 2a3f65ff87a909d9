/*
 * Tags a class with a variable name, exposed read-only through VariableName; it applies only to
 * classes, once per class, and subclasses do not inherit it.
 */
using System;
using Fungus;
using UnityEngine;

[AttributeUsage (AttributeTargets.Class, AllowMultiple = false, Inherited = false)]
public class BELRENEXSpecialVariableCallAttribute : System.Attribute  {
    private string _variableName = "";
    public string VariableName
    {
        get
        {
            return _variableName;
        }
    }
    public BELRENEXSpecialVariableCallAttribute(string _var)
    {
        _variableName = _var;
    }
}
