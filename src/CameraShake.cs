/*
 * Jitters a transform around its starting position for a set duration, then restores that position
 * and raises endShake.
 */
using UnityEngine;

public class CameraShake : MonoBehaviour {

	public Transform camTransform;

	float shake;
	float shakeAmount = 0.7f;

	Vector3 originalPos;
	public BELRENEXAction endShake;

	private bool isShaking;

	void Awake() {
		if (camTransform == null) {
			camTransform = GetComponent(typeof(Transform)) as Transform;
		}
		// Captured once in Awake; every shake offsets from this position and returns to it.
		originalPos = camTransform.localPosition;
	}

	void OnEnable() {
	}

	public void DoShake(float duration, float intensity)
	{
		shake = duration;
		shakeAmount = intensity;
		isShaking = true;
	}

	public void Stop(){
		shake = 0f;
	}

	void Update() {
		if (isShaking) {
			if (shake > 0) {
				Vector3 direction = originalPos + Random.insideUnitSphere * shakeAmount;
				// Z is held, so only x and y jitter, within intensity of the start point.
				direction.z = originalPos.z;

				camTransform.localPosition = direction;
				shake -= Time.deltaTime;
			} else {
				shake = 0f;
				camTransform.localPosition = originalPos;
				isShaking = false;

				if (endShake != null) {
					endShake.Invoke (false, "camerashake");
				}
			}
		}
	}
}
