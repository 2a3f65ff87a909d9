/*
 * Fills one Text with a name and a description separated by a blank line; for example, "Burn" and
 * "Loses HP" become "Burn", an empty line, then "Loses HP".
 */
using UnityEngine;
using UnityEngine.UI;

public class Tooltip : MonoBehaviour {
    [SerializeField]
    private Text m_TooltipText;

    public Text TooltipText {
        get { return m_TooltipText; }
    }

    public void Init(string name = "", string description = "") {
        // Returns early only when both strings are empty and no Text is assigned.
        if (name.Length == 0 && description.Length == 0 && m_TooltipText == null) {
            return;
        }

        m_TooltipText.text = "";

        m_TooltipText.text = name;

        // The blank-line separator is added only when there is a description.
        if (description != "") {
            m_TooltipText.text += "\n\n";
        }

        m_TooltipText.text += description;
    }
}
