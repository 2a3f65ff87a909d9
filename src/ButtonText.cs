/*
 * Mirrors a Button's interactable state onto a Text's colour. Start records the text's current
 * colour as the normal colour. Each frame, Update then switches between that colour and the
 * serialized disabled colour.
 */
using UnityEngine;
using UnityEngine.UI;

public class ButtonText : MonoBehaviour {

    [SerializeField]
    private Text m_TargetText;

    private Button m_Button;

    [SerializeField]
    private Color m_DisabledColor = Color.white;

    private Color m_NormalColor = Color.white;

    void Start() {
        // m_Button is not serialized, so it is found on this GameObject; if there is none, Update
        // never recolours.
        if (m_Button == null) {
            m_Button = GetComponent<Button>();
        }

        if (m_TargetText != null) {
            m_NormalColor = m_TargetText.color;
        }

    }

    // Update is called once per frame
    void Update() {
        if (m_Button != null) {
            if (m_Button.interactable) {
                m_TargetText.color = m_NormalColor;
            } else {
                m_TargetText.color = m_DisabledColor;
            }
        }
    }
}
