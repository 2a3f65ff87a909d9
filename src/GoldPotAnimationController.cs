/*
 * Animates a gold pot in two timed legs. DropPot lerps it to a random spot just below its start
 * and then triggers the Land animation. CollectPot flies it to a target and then destroys it.
 * Update drives the active leg, and the None state idles.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class GoldPotAnimationController : MonoBehaviour
{
	private enum State
	{
		None,
		Drop,
		Collect
	}

	private Vector3 initialPosition;

	private Vector3 targetPosition;

	private Vector2 range = new Vector2(2f, 0.1f);

	private Vector2 offset = new Vector2(0f, -0.5f);

	private Transform targetTransform;

	private float maxTime = 0.5f;

	[SerializeField]
	private Animator animator;

	private float timer;

	private State state;

	private void Start()
	{
	}

	private void Update()
	{
		Move();
	}

	public void Init()
	{
		DropPot();
	}

	private void Move()
	{
		if (state == State.None)
		{
			return;
		}
		if (timer < maxTime)
		{
			timer += Time.deltaTime;
			timer = Mathf.Clamp(timer, 0f, maxTime);
			float t = timer / maxTime;
			switch (state)
			{
			case State.Drop:
				base.transform.position = Vector3.Lerp(initialPosition, targetPosition, t);
				break;
			case State.Collect:
				// Reads the target's current position each frame, so a moving target is tracked.
				base.transform.position = Vector3.Lerp(initialPosition, targetTransform.position, t);
				break;
			}
			if (timer >= maxTime)
			{
				switch (state)
				{
				case State.Drop:
					animator.SetTrigger("Land");
					break;
				case State.Collect:
					UnityEngine.Object.Destroy(base.gameObject);
					break;
				}
				state = State.None;
			}
		}
	}

	public void DropPot()
	{
		initialPosition = base.transform.position;
		state = State.Drop;
		float randomX = UnityEngine.Random.Range(0f - range.x, range.x);
		float randomY = UnityEngine.Random.Range(0f - range.y, range.y);
		// Example: a pot starting at (0,0) lands with x in [-2,2] and y in [-0.6,-0.4].
		targetPosition = initialPosition + new Vector3(offset.x, offset.y, 0f) + new Vector3(randomX, randomY, 0f);
	}

	public void CollectPot(Transform target)
	{
		initialPosition = base.transform.position;
		targetTransform = target;
		timer = 0f;
		state = State.Collect;
	}
}
