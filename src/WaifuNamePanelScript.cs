/*
 * Manages the heart effects for one girl under heartContainer: a persistent beating heart, plus
 * one-off particle bursts for affection gains and arc advances. Each effect is loaded from the
 * Particles/VN resources and coloured or textured from the girl's arc. DoArcUpAnimate advances the
 * saved arc and then calls InitializeHeart to rebuild the beating heart for the new arc.
 */
using UnityEngine;
using UnityEngine.UI;

public class WaifuNamePanelScript : MonoBehaviour {

	[SerializeField] private GameObject heartContainer;
	private GirlHeartScript heartObject;

	public void InitializeHeart(Girls girl, bool reInit = false)
	{
		// With reInit the current heart is destroyed so a fresh prefab is spawned below; otherwise
		// an existing heart is reused and only initialised again.
		if (reInit) {
			if (heartObject != null) {
				Destroy (heartObject.gameObject);
			}
			heartObject = null;
		}

		//Base off highest arc saved.
		GirlData.ArcNumber arc = DataContainerBase<GirlsDataContainer> .Instance.GetGirl(girl).girlData.GetHighestAnimatedArc();
		// When SceneToLoad equals this scene path, arc Four is used regardless of saved progress.
		if (DataContainerBase<VNDataManager>.Instance.SceneToLoad == "Special/harem_specialscene")
			arc = GirlData.ArcNumber.Four;

		if (heartObject == null)
		{
			GameObject heartPrefab = BELRENEXSingletonBase<AssetService>.Instance.LoadFromResource("Particles/VN", "BeatingHeart") as GameObject;
			heartObject = Instantiate (heartPrefab, heartContainer.transform).GetComponent<GirlHeartScript>();
		}

		// The heart gets a sorting order one above its parent canvas so it draws on top; with no
		// parent canvas, Init is never called.
		Canvas parentCanvas = GetComponentInParent<Canvas>();
		if (parentCanvas != null)
		{
			heartObject.Init(arc, parentCanvas.sortingOrder + 1);
		}
	}

	public void DoIncreaseAnimate(Girls girl)
	{
		GirlData.ArcNumber arc = DataContainerBase<GirlsDataContainer> .Instance.GetGirl(girl).girlData.GetHighestAnimatedArc();

		GameObject objectPrefab = BELRENEXSingletonBase<AssetService>.Instance.LoadFromResource("Particles/VN", "HeartIncrease") as GameObject;
		ParticleSystem.MainModule heartAnimObject = Instantiate (objectPrefab, heartContainer.transform).GetComponent<ParticleSystem>().main;
		heartAnimObject.startColor = GirlHeartScript.GetHeartColor(arc);
	}

	public void DoArcUpAnimate(Girls girl)
	{
		// GetHighestArc, not the animated arc, picks this burst's texture and colour, and it is
		// read before AnimateNextArc changes the saved arc.
		GirlData.ArcNumber arc = DataContainerBase<GirlsDataContainer> .Instance.GetGirl(girl).girlData.GetHighestArc();

		GameObject objectPrefab = BELRENEXSingletonBase<AssetService>.Instance.LoadFromResource("Particles/VN", "HeartArcUp") as GameObject;
		GameObject heartAnimObject = Instantiate (objectPrefab, heartContainer.transform);
		// Set main texture of Render to Icon for that girl
		heartAnimObject.GetComponent<Renderer>().material.mainTexture = GirlHeartScript.GetHeartTexture(arc);
		// Set Particle Colour to main colour of girl
		var heartAnimObjectMain = heartAnimObject.transform.Find("ExtraFX").GetComponent<ParticleSystem>().main;
		heartAnimObjectMain.startColor = GirlHeartScript.GetHeartColor(arc);

		//Increase and save hearts by 1 arc and reinitialize the heart prefab that already exists.
		DataContainerBase<GirlsDataContainer> .Instance.GetGirl(girl).girlData.AnimateNextArc();
		InitializeHeart(girl, true);
	}

	public void setHeartActive(bool active) { if(heartObject != null) heartObject.gameObject.SetActive(active); }


	// Update is called once per frame
	void Update () {
		
	}
}
