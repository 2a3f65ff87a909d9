/*
 * Turns a mouse-button press over a trigger collider into one press reported to the input service,
 * unless a transition is blocking input. The triggered flag is cleared by a coroutine at the end
 * of the frame, so only the first press in a frame raycasts and buttons pressed together count
 * once.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;

public class ClickSwallowScript : MonoBehaviour 
{
	#region private fields
	private bool triggered = false;
	#endregion

	#region Unity functions
	private void Update()
	{
		if(Input.GetKeyDown(KeyCode.Mouse0) || Input.GetKeyDown(KeyCode.Mouse1) || Input.GetKeyDown(KeyCode.Mouse2) || Input.GetKeyDown(KeyCode.Mouse3) || Input.GetKeyDown(KeyCode.Mouse4) || Input.GetKeyDown(KeyCode.Mouse5) || Input.GetKeyDown(KeyCode.Mouse6))
		{
			if(!triggered)
			{
				// A zero direction makes the ray test only the world point under the cursor.
				RaycastHit2D hit = Physics2D.Raycast(Camera.main.ScreenToWorldPoint(Input.mousePosition), Vector2.zero);

				if(hit.collider != null && hit.collider.isTrigger)
					OnClick();

				triggered = true;
				StartCoroutine(Reset());
			}
		}
	}
	#endregion

	#region private functions
	private IEnumerator Reset()
	{
		yield return new WaitForEndOfFrame();
		triggered = false;
	}
	#endregion

	#region public functions
	public void OnClick()
	{
		if(!TransitionHandler.Instance.HasInputBlock())
		{
			InputService.Instance.MouseButtonPressed();
		}
	}
	#endregion
}
