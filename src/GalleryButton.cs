/*
 * Toggle entry in the gallery list. Init labels it with the localized text plus a completion
 * percentage and subscribes the caller's callback to the toggle's value changes.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using ObriTro;

public class GalleryButton : MonoBehaviour {

	#region Editor Assigned
	[SerializeField] public Toggle m_Button;
    [SerializeField] private Text m_Text;
    [SerializeField] private Image m_BGImage;
    [SerializeField] private Image m_FillImage;
    #endregion

    public Toggle ButtonComp { get { return m_Button; } }

    private int m_Index;
    private bool m_IsSelected;

    public void Init(string text, int index, UnityAction<bool> callback, int progress = 0)
    {
        // Example: progress 40 renders as "<localized text> - 40%".
        m_Text.text = BELRENEXSingletonBase<LocalizationService>.Instance.GetLocalizedText(text) + " - " + progress + "%";
        m_Index = index;
        m_Button.onValueChanged.AddListener(callback);
    }

    public void SetSelected(bool isSelected)
    {
        m_IsSelected = isSelected;
    }
}
