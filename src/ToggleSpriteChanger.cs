/*
 * Shows the toggle's highlighted sprite while it is on, and the sprite captured at OnEnable while
 * it is off. Toggled has to be called on each change, because nothing here listens to the toggle.
 */
using UnityEngine;
using UnityEngine.UI;

public class ToggleSpriteChanger : MonoBehaviour
{
    [SerializeField]
    private Toggle toggleComp;

    private Image targetGraphic;

    private Sprite normalSprite;

	private void OnEnable()
    {
        targetGraphic = toggleComp.targetGraphic as Image;
        normalSprite = targetGraphic.sprite;

		Toggled();
    }

    public void Toggled()
    {
        if (toggleComp.isOn)
        {
            targetGraphic.sprite = toggleComp.spriteState.highlightedSprite;
        }
        else
        {
            targetGraphic.sprite = normalSprite;
        }
    }
}
