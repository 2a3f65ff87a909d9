/*
 * Holds references to three credit columns and a text object.
 */
using UnityEngine;
using UnityEngine.UI;

public class CreditsBackersContents : MonoBehaviour 
{
	#region public fields
	public GameObject Column1, Column2, Column3, TextObject;
	#endregion
}
