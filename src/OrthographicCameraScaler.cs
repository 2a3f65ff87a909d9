/*
 * Resizes the main orthographic camera every frame so a 16:9 reference view keeps either its width
 * or its height on other screens. It also shifts the camera along the other axis by an anchor in
 * -1..1. The reference sizes are taken from the camera in Start.
 */
using UnityEngine;

public class OrthographicCameraScaler : MonoBehaviour {

	public bool maintainWidth = true; // if false, keeps height fixed

	float defaultAspect = 1.7777778f;

	[Range(-1f, 1f)]
	public float anchorX;
	[Range(-1f, 1f)]
	public float anchorY;

	float defaultHeight;
	float defaultWidth;

	Vector3 cameraPosition;

	// Use this for initialization
	void Start () {
		defaultHeight = Camera.main.orthographicSize;
		defaultWidth = Camera.main.orthographicSize * defaultAspect;
		cameraPosition = Camera.main.transform.position;

		Debug.Log ("Camera.main.orthographicSize " + Camera.main.orthographicSize);
		Debug.Log ("Aspect " + Camera.main.aspect);
	}
	
	// Update is called once per frame
	void Update () {
        if (maintainWidth)
        {
			Camera.main.orthographicSize = defaultWidth / Camera.main.aspect;
			// With size 5 the reference width is about 8.89. At a 4:3 aspect the size becomes
			// about 6.67, and anchorY 1 puts y at about -1.67, the offset alone rather than one
			// added to the starting y.
			Camera.main.transform.position = new Vector3(cameraPosition.x, anchorY * (defaultHeight - Camera.main.orthographicSize), cameraPosition.z);
        } else {
			Camera.main.orthographicSize = defaultHeight;
			Camera.main.transform.position = new Vector3 (anchorX * (defaultWidth - Camera.main.orthographicSize * Camera.main.aspect), cameraPosition.y, cameraPosition.z);
		}
	}
}
