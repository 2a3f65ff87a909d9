/*
 * Keeps one StatusIcon per status effect in step with a given list, and relays pointer enter and
 * exit on any icon through its own two events. UpdateStatusIcons first destroys icons whose status
 * is no longer listed. It then refreshes existing icons and spawns new ones from the template for
 * statuses whose image sprite loads from the campaign sprite bundle.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class StatusIconContainer : MonoBehaviour {
    Dictionary<StatusEffectObject, StatusIcon> m_StatusIcons = new Dictionary<StatusEffectObject, StatusIcon>();

    [SerializeField]
    private RectTransform m_StatusIconContainer;
    [SerializeField]
    private StatusIcon m_StatusIconTemplate;

    public void UpdateStatusIcons(List<StatusEffectObject> statuses) {
        // Entries are copied into a list first because removing from a Dictionary while
        // enumerating it throws.
        List<KeyValuePair<StatusEffectObject, StatusIcon>> tempList = new List<KeyValuePair<StatusEffectObject, StatusIcon>>();
        foreach (KeyValuePair<StatusEffectObject, StatusIcon> kvp in m_StatusIcons) {
            tempList.Add(kvp);
        }

        for (int j = 0; j < tempList.Count; j++) {
            if (!statuses.Contains(tempList[j].Key)) {
                m_StatusIcons.Remove(tempList[j].Key);
                Destroy(tempList[j].Value.gameObject);
            }
        }

        for (int i = 0; i < statuses.Count; i++) {
            // Known statuses only refresh their icon. A status listed twice gets one icon, which
            // is refreshed on the second occurrence.
            if (m_StatusIcons.ContainsKey(statuses[i])) {
                m_StatusIcons[statuses[i]].UpdateIcon();
            } else if (!string.IsNullOrEmpty(statuses[i].GetStatus().image)) {
                Sprite iconSprite = BELRENEXSingletonBase<AssetService>.Instance.GetRegularAsset<Sprite>(AssetBundleConstants.CAMPAIGN_SPRITES, statuses[i].GetStatus().image);
                if (iconSprite != null) {
                    StatusIcon _new = GameObject.Instantiate(m_StatusIconTemplate, m_StatusIconContainer) as StatusIcon;
                    _new.gameObject.SetActive(true);
                    _new.Init(iconSprite, statuses[i]);
                    // Icon pointer events are forwarded with their parameters unchanged to
                    // PointerEnteredIcon and PointerExitIcon.
                    _new.OnPointerEntered += new BELRENEXAction(PointerEnterIconHandler);
                    _new.OnPointerExited += new BELRENEXAction(PointerExitIconHandler);
                    m_StatusIcons.Add(statuses[i], _new);
                } else {
                    Debug.Log("Cant spawn statuc icon " + statuses[i].GetStatus().image);
                }
            }
        }
    }

    void PointerEnterIconHandler(params object[] param) {
        // Does nothing when no listener is attached.
        if (PointerEnteredIcon != null) {
            PointerEnteredIcon(param);
        }
    }

    void PointerExitIconHandler(params object[] param) {
        if (PointerExitIcon != null) {
            PointerExitIcon(param);
        }
    }

    public event BELRENEXAction PointerEnteredIcon;

    public event BELRENEXAction PointerExitIcon;
}
