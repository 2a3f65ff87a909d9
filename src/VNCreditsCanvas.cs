using UnityEngine;

public class VNCreditsCanvas : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void Close()
    {
        BELRENEXSingletonBase<SoundService>.Instance.PlaySFX("MouseButtonClick");
        BELRENEXSingletonBase<PopupService>.Instance.CloseAllPopups();
    }
}
