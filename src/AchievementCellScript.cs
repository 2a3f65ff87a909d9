/*
 * Prepares one achievement cell: the icon sprite is swapped in only when unlocked, and the
 * callback is added to the cell button's click listeners.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class AchievementCellScript : MonoBehaviour {

    public Image m_IconImage;
    [SerializeField] private Button m_CellButton;

    public void Init(bool isUnlocked, Sprite iconSprite, UnityAction callback)
    {
        if(isUnlocked)
        {
            this.m_IconImage.sprite = iconSprite;
        }

        this.m_CellButton.onClick.AddListener(callback);
    }
}
