/*
 * Component that holds a reference to NPC data for its object.
 */
using UnityEngine;

public class NPCController : MonoBehaviour
{
	public NPCData npcData;

	private void Start()
	{
		
	}

	private void Update()
	{
	
	}
}
