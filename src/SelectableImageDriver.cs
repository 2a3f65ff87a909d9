/*
 * Each frame shows or hides an Image to match a Toggle's on state, or, when no Toggle is set, the
 * isSelected flag of a SelectionHandler on the same object.
 */
using UnityEngine;
using UnityEngine.UI;

public class SelectableImageDriver : MonoBehaviour
{
    private bool flag;

    [SerializeField]
    private Toggle toggle;
    [SerializeField]
    private Button button;
    [SerializeField]
    private Image objToDrive;

    // Update is called once per frame
    void Update()
    {
        if (toggle && objToDrive)
        {
            objToDrive.enabled = toggle.isOn;
        }
        else if (button && objToDrive)
        {
            SelectionHandler sh = GetComponent<SelectionHandler>();
            if (sh)
            {
                objToDrive.enabled = sh.isSelected;
            }
        }
    }
}
