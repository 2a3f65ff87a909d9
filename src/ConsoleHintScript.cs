/*
 * Fills one spawned hint widget with a controller-specific icon from the consolehints bundle and a
 * localized label.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using ObriTro;

public class ConsoleHintScript : MonoBehaviour
{
    [SerializeField]
    Image hintIcon;

    [SerializeField]
    TextMeshProUGUI hintDescription;

    public KBKeyTypes keyType;
    
    public void Init(ControllerType style, KBKeyTypes type, string localizationTag)
    {
        // Any controller type name containing "Nintendo" is shortened to "Nintendo", so those
        // controllers share icons named "HINT_Nintendo_<key>".
        string currentControllerString = BELRENEXSingletonBase<InputService>.Instance.CurrentControllerType().ToString();

        if(currentControllerString.Contains("Nintendo"))
        {
            currentControllerString = "Nintendo";
        }

        keyType = type;

        hintIcon.sprite = BELRENEXSingletonBase<AssetService>.Instance.GetRegularAsset<Sprite>("consolehints","HINT_" +  currentControllerString + "_" + type.ToString());

        hintDescription.text = BELRENEXSingletonBase<LocalizationService>.Instance.GetLocalizedText(localizationTag);
    }
}
