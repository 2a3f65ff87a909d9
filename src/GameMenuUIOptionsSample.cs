using UnityEngine;

public class GameMenuUIOptionsSample : MonoBehaviour
{
    public void Init()
    {
        GetComponent<Canvas>().worldCamera = Camera.main;
    }

    public void OnClickSettings()
    {
        Debug.Log("SETTINGS");
    }

    public void OnClickBack()
    {
        PopupService.Instance.CloseTopestPopup();
    }

    public void OnClickExitToMain()
    {
        SceneService.Instance.LoadScene("mainMenuScene");
    }
}
