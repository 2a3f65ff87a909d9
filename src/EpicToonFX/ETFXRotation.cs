/*
 * Rotates the object each frame by rotateVector degrees per second, in local or world space as
 * rotateSpace selects. Scaling by deltaTime keeps the speed independent of frame rate.
 */
using UnityEngine;

namespace EpicToonFX
{
	public class ETFXRotation : MonoBehaviour {

		[Header("Rotate axises by degrees per second")]
		public Vector3 rotateVector = Vector3.zero;

		public enum spaceEnum { Local, World };
		public spaceEnum rotateSpace;

		void Start () {
		
		}
		

		void Update () {
			if(rotateSpace == spaceEnum.Local)
				gameObject.transform.Rotate(rotateVector * Time.deltaTime);
			if(rotateSpace == spaceEnum.World)
				gameObject.transform.Rotate(rotateVector * Time.deltaTime, Space.World);
		}
	}
}
