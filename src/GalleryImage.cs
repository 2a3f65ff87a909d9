/*
 * Gallery thumbnail tile. With a sprite it shows the image, hides the padlock and adds the click
 * listener; without one it shows the padlock and adds no listener.
 */
using UnityEngine;
using UnityEngine.UI;

public class GalleryImage : MonoBehaviour {
    [SerializeField]
    private Image m_Image;
    [SerializeField]
    private Button m_Button;
    [SerializeField]
    private GameObject m_Padlock;

    private string m_resPath;

    public void Init(Sprite _GetImage = null, UnityEngine.Events.UnityAction callback = null)
    {
        if(_GetImage != null)
        {
            m_Image.gameObject.SetActive(true);
            m_Image.sprite = _GetImage;
            m_Padlock.SetActive(false);
            m_Button.onClick.AddListener(callback);
        }
        else
        {
            m_Padlock.SetActive(true);
        }
    }
}
