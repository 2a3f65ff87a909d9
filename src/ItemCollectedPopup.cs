/*
 * Fills a popup with a title and one text row per reward, then waits for a confirm. Init clones a
 * hidden text template into the container for the gold amount and for each item, hooks the button
 * to OnClick, and maps Space and Enter on a child InputManager to SelectButton, which clicks
 * whichever button that manager has selected. OnClick closes the top popup and then runs the
 * stored callback.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

/// <summary>
/// Popup that displays an item the user will obtain
/// </summary>
public class ItemCollectedPopup : MonoBehaviour
{
    [SerializeField]
    private Text m_TitleText;

    [SerializeField]
    private Button m_Button;

    [SerializeField]
    private RectTransform m_ItemContainerRectTransform;

    [SerializeField]
    private Text m_ItemTextTemplate;

    UnityAction m_Callback;
    InputManager inpManager;
    public void Init(string message = "", int gold = 0, List<ItemObject> items = null, UnityAction callback = null)
    {
        // The template stays hidden and only the clones made below are switched on, so the
        // template never shows up as an empty row.
        m_ItemTextTemplate.gameObject.SetActive(false);
        if (!string.IsNullOrEmpty(message))
        {
            m_TitleText.text = message;
        }

        // Gold gets a bare number row, so 50 becomes "50"; zero or negative gold adds no row.
        if (gold > 0)
        {
            Text goldItemText = Instantiate(m_ItemTextTemplate.gameObject, m_ItemContainerRectTransform).GetComponent<Text>();
            goldItemText.gameObject.SetActive(true);
            goldItemText.text = gold.ToString();
        }
        if (items != null && items.Count > 0)
        {
            for (int i = 0; i < items.Count; i++)
            {
                Text itemText = Instantiate(m_ItemTextTemplate.gameObject, m_ItemContainerRectTransform).GetComponent<Text>();
                itemText.gameObject.SetActive(true);
                itemText.text = items[i].GetItem().name;
                // A quantity of 3 for an item named Potion gives "Potion x 3"; a quantity of 1
                // shows the name alone.
                if (items[i].Quantity > 1)
                {
                    itemText.text += " x " + items[i].Quantity;
                }
            }
        }

        m_Button.onClick.AddListener(OnClick);
        m_Callback = callback;
        inpManager = GetComponentInChildren<InputManager>();
        if (inpManager != null)
        {
            inpManager.Init(null, true);
            inpManager.AssignFunctions(KBKeyTypes.OnSpacePressed, SelectButton, "hintSelect");
            inpManager.AssignFunctions(KBKeyTypes.OnEnterPressed, SelectButton, "hintSelect");
        }
        else
        {
            Debug.LogError("CANT FIND INPUT MANAGER ON CHILDREN");
        }
    }

    void SelectButton()
    {
        Button selectedButton = inpManager.currentButton.GetComponent<Button>();
        if (selectedButton != null)
        {
            selectedButton.onClick.Invoke();
        }
    }

    /// <summary>
    /// Callback to be called when the button is clicked
    /// </summary>
    public void OnClick()
    {
        PopupService.Instance.CloseTopestPopup();

        if (m_Callback != null)
        {
            Debug.Log("f");
            m_Callback.Invoke();
        }
    }
}
