using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class ModsRowController : MonoBehaviour {
	
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
	
}
