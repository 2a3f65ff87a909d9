/*
 * Raises the static OnSelect event with the RPGCharacterController above the clicked object, so
 * listeners can pick a battle target by mouse.
 */
using UnityEngine;

public class RPGTargetSelection : MonoBehaviour {
	public delegate void TargetSelection(RPGCharacterController target);
	public static event TargetSelection OnSelect;

	void Start () {
	
	}

	void Update () {

	}

	/// <summary>
	/// Raises the mouse down event; when target selection is clicked
	/// </summary>
	void OnMouseDown(){
		if (OnSelect != null) {
			OnSelect(GetComponentInParent<RPGCharacterController>());
		}
	}
}
