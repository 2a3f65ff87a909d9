/*
 * Backs one language entry in a scrolling list. InitToggle resets the entry to off and sets its
 * caption and language id. OnSelect scrolls the parent ScrollRect so the selected entry comes into
 * view.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class LanguageToggleScript : MonoBehaviour {

    public int langID;

    [SerializeField]
    private Toggle m_ToggleComponent;
    [SerializeField]
    private Text m_ToggleCaption;

    public void InitToggle(string caption, int id)
    {
        m_ToggleComponent.isOn = false;
        m_ToggleCaption.text = caption;
        langID = id;
    }

    public Toggle Toggle { get { return m_ToggleComponent; } }

    //Keeps screen view within the content box
    public void OnSelect(BaseEventData eventData)
    {
        var scrollContentRT = GetComponentInParent<ScrollRect>();

        if (!RendererExtensions.IsFullyVisibleFrom(GetComponent<RectTransform>(), scrollContentRT.viewport, PopupService.Instance.mainCamera))
        {
            Canvas.ForceUpdateCanvases();

            Vector3 childPos = scrollContentRT.transform.InverseTransformPoint(scrollContentRT.content.transform.position) -
                scrollContentRT.transform.InverseTransformPoint(GetComponent<RectTransform>().transform.position);

            // When the target lies below the current view, the offset is reduced by the viewport
            // height minus the entry height, so the entry ends at the viewport bottom. For
            // example, a 400-high viewport and a 50-high entry lower the offset by 350.
            if(scrollContentRT.content.anchoredPosition.y < childPos.y)
            {
                childPos.y -= (scrollContentRT.viewport.rect.height - GetComponent<RectTransform>().rect.height);
            }

            // Stops any running tween with this name first, so quick successive selections do not
            // fight over the content position.
            iTween.StopByName("ResoToggleTween");
            iTween.ValueTo(scrollContentRT.content.gameObject,
                iTween.Hash("name", "ResoToggleTween",
                            "from", scrollContentRT.content.anchoredPosition,
                            "to", new Vector2(childPos.x, childPos.y),
                            "time", 0.5f,
                            "easetype", iTween.EaseType.easeOutQuart,
                            "onupdate", (System.Action<object>)((object newVal) => { scrollContentRT.content.anchoredPosition = (Vector2)newVal; })));
        }
    }
}
