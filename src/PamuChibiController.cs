/*
 * Shows the Pamu chibi on a Pamu day from 18:00, until the special scene flag is set.
 */
using UnityEngine;

public class PamuChibiController : MonoBehaviour {

	private void OnEnable()
	{
		gameObject.SetActive (DataContainerBase<VNDataManager>.Instance.GetBool("IsPamuDay") && DataContainerBase<TimeDataContainer>.Instance.CurrentDateTime.Hour >= 18 &&
			!DataContainerBase<VNDataManager>.Instance.GetBool("pamu_specialscene"));
	}
	/// <summary>
	/// Queues the special scene, then loads the VN scene.
	/// </summary>
	public void PlayPamuVNScene()
	{
		DataContainerBase<VNDataManager>.Instance.LoadVNScene ("Pamu", "pamu_specialscene");
		BELRENEXSingletonBase<SceneService>.Instance.LoadScene("vnScene");
	}
}
