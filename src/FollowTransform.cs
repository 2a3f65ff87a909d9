/*
 * Snaps this object to a target's world position every frame; until Init supplies a target, it
 * stays put.
 */
using UnityEngine;

public class FollowTransform : MonoBehaviour
{
	private Transform targetTransform;

	private void Start()
	{
	}

	private void Update()
	{
		if (targetTransform != null)
		{
			base.transform.position = targetTransform.position;
		}
	}

	public void Init(Transform targetTransform = null)
	{
		this.targetTransform = targetTransform;
	}
}
