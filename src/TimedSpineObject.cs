/*
 * Keeps one animated background instantiated under this object, chosen by time of day, and marks
 * its prefab as unlocked in the save's gallery. The last applied status is remembered, so a repeat
 * call with the same status reuses the existing instance. The interactables inside it are
 * re-initialised on every call.
 */
using UnityEngine;
using Spine.Unity;

public class TimedSpineObject : TimedLocationObject
{
	[SerializeField]
	protected string spineToLoad;

	private SkeletonAnimation skelAnim;

	[SerializeField]
	private GameObject currentBG;

	private DayStatuses currentDayStatus;

	private void Awake()
	{
		// NAN never matches a real status, so the first LoadSprite always builds the background.
		currentDayStatus = DayStatuses.NAN;
	}

	public override void LoadSprite(DayStatuses daySetting)
	{
		if ( currentDayStatus != daySetting )
		{
			currentDayStatus = daySetting;
			string prefabName = spineToLoad;
			switch (daySetting)
			{
				case DayStatuses.MORNING:
					prefabName += "Morning";
					break;
				case DayStatuses.AFTERNOON:
					prefabName += "Afternoon";
					break;
				case DayStatuses.EVENING:
					// Evening maps to the Night suffix. For example, spineToLoad Park with EVENING
					// loads AnimatedBGs/ParkNight, and that same name becomes the gallery key.
					prefabName += "Night";
					break;
			}

			if (!string.IsNullOrEmpty(spineToLoad))
			{
				if ((currentBG != null))
				{
					Destroy(currentBG);
				}

				currentBG = Instantiate(BELRENEXSingletonBase<AssetService>.Instance
							.GetRegularAsset<GameObject>("AnimatedBGs/" +prefabName),
					transform,
					true
					);

				// Instantiate kept the world position, so the local position is reset to sit
				// exactly on this parent.
				currentBG.transform.localPosition = new Vector3(0, 0, 0);
				GameData saveData = GameUtility.GetGameData();
				if (saveData != null )
				{
					if (!saveData.isGalleryUnlocked(prefabName))
					{
						saveData.setGalleryUnlocked(prefabName);
					}
				}
			}
		}

		InteractableObjectsManager interactablesManager = currentBG.GetComponentInChildren<InteractableObjectsManager>();
		if ( interactablesManager != null )
		{
			interactablesManager.InitInteractablesObj();
		}
	}
}
