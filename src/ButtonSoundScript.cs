/*
 * Plays hover and click sound effects for a Button through SoundService, by clip name. Each sound
 * is skipped when its clip is unset or the service instance is null.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

[RequireComponent(typeof(Button))]
public class ButtonSoundScript : MonoBehaviour, IPointerEnterHandler, IPointerClickHandler
{
    private Button button;

	[Space]
	[SerializeField]
	private AudioClip buttonHoverSound;
	[SerializeField]
	private AudioClip buttonClickSound;

	void Start()
	{
		if (button == null)
		{
			button = GetComponent<Button>();
		}
	}

	public void OnPointerEnter(PointerEventData eventData)
	{
		// Clearing the selection on pointer enter drops the selected state from whichever object
		// the EventSystem currently has selected.
		EventSystem.current.SetSelectedGameObject(null);
		if (BELRENEXSingletonBase<SoundService>.Instance != null && buttonHoverSound != null)
		{
			// Hover passes true as a second argument, while click uses the call's other form.
			BELRENEXSingletonBase<SoundService>.Instance.PlaySFX(buttonHoverSound.name, true);
		}
	}

	public void OnPointerClick(PointerEventData eventData)
	{
		if (BELRENEXSingletonBase<SoundService>.Instance != null && buttonClickSound != null)
		{
			BELRENEXSingletonBase<SoundService>.Instance.PlaySFX(buttonClickSound.name);
		}
	}
}
