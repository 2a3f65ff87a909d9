/*
 * Queues achievement notifications and shows them one at a time. Init enqueues a title,
 * description and icon; Start dequeues one and slides the panel in. Update starts the hide slide
 * once displayTime plus one second has passed. When the hide completes, HideMe shows the next item
 * by calling Start again, or closes this popup when the queue is empty. Init must run before
 * Start, since Start dequeues without checking.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using ObriTro;

public class NotifUIController : MonoBehaviour
{
    public float displayTime = 2;

    public float distanceFromTop = -30f;

    private Vector3 initPosition = Vector3.zero;

    public Image achievementIconHolder;
    public GameObject notifPanel;
    public Transform targetPosition;
    public Transform targetInitPos;

    public Text titleText;
    public Text subtitleText;

    private float currDisplayTime;
    private bool isHiding;

    private Queue<AchievementDisplayData> toDisplay;
    private void Awake()
    {
        toDisplay = new Queue<AchievementDisplayData>();
    }

    public void Init(string _titleText, string _subtitleText, string achievementIconSrc)
    {
        AchievementDisplayData data = new AchievementDisplayData();
        data.name = _titleText;
        data.desc = _subtitleText;

        Sprite sprite = AssetService.Instance.GetRegularAsset<Sprite>(AssetBundleConstants.SPRITENV_ASSETS, achievementIconSrc);
        if (sprite != null)
        {
            data.img = sprite;
        }

        toDisplay.Enqueue(data);
    }

    void Start()
    {
        isHiding = false;
        currDisplayTime = 0f;

        var data = toDisplay.Dequeue();
        titleText.text = data.name;
        subtitleText.text = data.desc;
        achievementIconHolder.sprite = data.img;

        iTween.MoveTo(notifPanel, targetPosition.position, 1);
        SoundService.Instance.PlaySFX("MagicalSoundSFX", true);
    }

    void HideNotif()
    {
        isHiding = true;

        Hashtable ht = new Hashtable();

        ht.Add("position", targetInitPos.position);
        ht.Add("time", 1);
        ht.Add("oncompletetarget", gameObject);
        // iTween invokes this callback by name on this GameObject, so the name must match the
        // HideMe method.
        ht.Add("oncomplete", "HideMe");

        iTween.MoveTo(notifPanel, ht);
    }

    void HideMe()
    {
        if (toDisplay.Count >= 1)
        {
            this.Start();
        }
        else
        {
            PopupService.Instance.CloseSpecificPopup(this.gameObject);
        }
    }

    private void Update()
    {
        currDisplayTime += Time.deltaTime;

        // The extra second matches the one-second slide in, so displayTime counts from the panel's
        // arrival; isHiding blocks repeat hides until Start resets it.
        if (currDisplayTime > displayTime + 1 && !isHiding)
        {
            HideNotif();
        }
    }
}

public class AchievementDisplayData
{
    public string name;
    public string desc;
    public Sprite img;
}
