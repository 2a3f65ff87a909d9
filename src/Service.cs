/*
 * An empty singleton built on the shared singleton base.
 */
using UnityEngine;

public class Service : BELRENEXSingletonBase<Service>
{
}
