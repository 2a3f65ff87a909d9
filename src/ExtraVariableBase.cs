/*
 * Provides IExtraVariable with a default ProcessVariable that returns "0" until a subclass
 * overrides it.
 */
using UnityEngine;

public abstract class ExtraVariableBase : IExtraVariable
{
    public virtual string ProcessVariable()
    {
        return "0";
    }
}
