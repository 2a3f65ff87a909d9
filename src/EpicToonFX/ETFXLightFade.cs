/*
 * Dims the object's Light linearly to zero over life seconds by subtracting initIntensity times
 * deltaTime/life each frame. It then removes the Light if killAfterLife is set; for example, life
 * 0.2 fades in about 0.2 seconds.
 */
using UnityEngine;

namespace EpicToonFX
{
	public class ETFXLightFade : MonoBehaviour {

		[Header("Seconds to dim the light")]
		public float life = 0.2f;
		public bool killAfterLife = true;
		
		private Light li;
		private float initIntensity;
		// Use this for initialization
		void Start () {
			if (gameObject.GetComponent<Light>()) {
				li = gameObject.GetComponent<Light>();
				initIntensity = li.intensity;
			} else {
				print("No light object found on " + gameObject.name);
			}
		}
		
		// Update is called once per frame
		void Update () {
			if (gameObject.GetComponent<Light>()) 
			{
				li.intensity -= initIntensity * (Time.deltaTime / life);
				if(killAfterLife && li.intensity <= 0f)
				{
					Destroy(gameObject.GetComponent<Light>());	
				}
			}
		}
	}
}
