/*
 * Applies an item's effects by passing each effect, together with its item, to a per-effect
 * handler, and is reached as a singleton through its base class.
 */
using UnityEngine;

//uses BELRENEXToolkitPack/BELRENEXSingleton
//for singleton class that uses instance field
public class MCEffects : BELRENEXSingletonBase<MCEffects>
{
	public void ApplyItemEffect(Item item)
	{
		foreach (Effect effect in item.effects)
		{
			HandleEffect(item, effect);
		}
	}
	private bool HasValueInEnum(System.Type enumerator, int value)
	{ 
		foreach(var item in System.Enum.GetValues(enumerator))
		{
			if((int)item == value)
				return true;
		}

		return false;
	}

	private void HandleEffect(Item item, Effect effectData)
	{
	}
}
