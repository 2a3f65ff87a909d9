/*
 * Init sets the start colour of every active ParticleSystem on this object and its children to one
 * colour.
 */
using UnityEngine;

public class ParticleColorer : MonoBehaviour
{
	public void Init(Color c)
	{
		ParticleSystem[] systems = GetComponentsInChildren<ParticleSystem>();
		
		foreach (ParticleSystem ps in systems)
		{
			// MainModule is a struct that writes through to its system, so setting startColor on
			// the local copy still takes effect.
			ParticleSystem.MainModule ma = ps.main;

			ma.startColor = c;
		}
	}

	void Update () {}
}
