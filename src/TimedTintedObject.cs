/*
 * Loads the base sprite, then tints a separate Image with the colour for the time of day. It also
 * turns on targetImage's mask graphic while the vnScene scene is active.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class TimedTintedObject : TimedLocationObject
{
	[SerializeField]
	protected Image tintTarget;

	[SerializeField]
	protected Color morningTint;

	[SerializeField]
	protected Color afternoonTint;

	[SerializeField]
	protected Color eveningTint;

	public Image TintTarget
	{
		get { return tintTarget; }
	}

	private void OnEnable()
	{
		// Subscribed here and removed in OnDisable, so a disabled object gets no scene events and
		// re-enabling does not add a second handler.
		BELRENEXSingletonBase<SceneService>.Instance.OnSceneLoaded += Instance_OnSceneLoaded;
	}

	private void OnDisable()
	{
		BELRENEXSingletonBase<SceneService>.Instance.OnSceneLoaded -= Instance_OnSceneLoaded;
	}

	private void Instance_OnSceneLoaded(Scene scene)
	{
		if (scene.name == "vnScene" && targetImage.GetComponent<Mask>() != null)
		{
			targetImage.GetComponent<Mask>().showMaskGraphic = true;
		}
	}

	public override void LoadSprite(DayStatuses timeOfDay)
	{
		base.LoadSprite(TargetSpriteName);

		// Runs the scene check against the already active scene, so the current scene gets the
		// mask setting without waiting for a scene load event.
		Instance_OnSceneLoaded(SceneManager.GetActiveScene());

		// White leaves the image uncoloured for any status outside the three cases.
		Color selectedColor = Color.white;

		switch (timeOfDay)
		{
			case DayStatuses.MORNING:
				selectedColor = morningTint;
				break;
			case DayStatuses.AFTERNOON:
				selectedColor = afternoonTint;
				break;
			case DayStatuses.EVENING:
				selectedColor = eveningTint;
				break;
		}

		tintTarget.color = selectedColor;
	}
}
