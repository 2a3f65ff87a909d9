using UnityEngine;
using UnityEngine.UI;

public class NewGamePlusCounter : MonoBehaviour
{
    [SerializeField] private GameObject ngPanelObj;
    [SerializeField] private Text ngText;
    // Start is called before the first frame update
    void Start()
    {
        if (GameUtility.GetGamePlayer().NewGamePlusCount > 0)
        {
            ngText.text = "NG\n" + GameUtility.GetGamePlayer().NewGamePlusCount;
        }
        else
        {
            ngPanelObj.gameObject.SetActive(false);
        }
    }
}
