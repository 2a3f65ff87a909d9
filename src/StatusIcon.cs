/*
 * Shows one status effect as an icon with an optional number, either the remaining duration or the
 * stack count as the effect specifies. Hovering raises an event carrying the effect and the icon's
 * world position so a listener can place a tooltip. Leaving or destroying the icon raises the exit
 * event to close it.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

[RequireComponent (typeof(Image))]
public class StatusIcon : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler {

    public event BELRENEXAction OnPointerEntered;
    public event BELRENEXAction OnPointerExited;

    [SerializeField] private Image m_iconImage;
    [SerializeField] private Text m_StackText;

    private StatusEffectObject statusEffect;

    private GameObject m_TooltipObjectInstance;

    public void Init(Sprite iconSprite, StatusEffectObject statusEffect)
    {
        this.statusEffect = statusEffect;
        m_iconImage.sprite = iconSprite;
        UpdateIcon();
    }

    /// <summary>
    /// Reads the shared effect object each time, so call it again after the duration or stacks
    /// change. A value of zero or less hides the number.
    /// </summary>
    public void UpdateIcon()
    {
        switch(statusEffect.displayNumberType)
        {
           case StatusEffectObject.DisplayNumberType.Duration:
                if(statusEffect.duration > 0){
                    m_StackText.text = statusEffect.duration.ToString();
                    m_StackText.gameObject.SetActive(true);
                } else {
                    m_StackText.gameObject.SetActive(false);
                }
                break;
            case StatusEffectObject.DisplayNumberType.Stacks:
                if(statusEffect.stacks > 0){
                    m_StackText.text = statusEffect.stacks.ToString();
                    m_StackText.gameObject.SetActive(true);
                } else {
                    m_StackText.gameObject.SetActive(false);
                }
                break;
            case StatusEffectObject.DisplayNumberType.None:
                m_StackText.gameObject.SetActive(false);
                break;
            // Any other display type leaves the number as it was.
            default:
                break;
        }
    }

	public void OnPointerEnter(PointerEventData eventData)
    {
        if (OnPointerEntered != null)
        {
            OnPointerEntered(statusEffect, transform.position);
        }
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        if (OnPointerExited != null)
        {
            OnPointerExited();
        }
    }

    private void OnDestroy()
    {
        // Raising the exit event here lets a tooltip opened for this icon close even if the icon
        // is removed while hovered.
        if (OnPointerExited != null)
        {
            OnPointerExited();
        }
    }
}
