/*
 * Plays a short character-portrait cut-in before a skill. Init picks the portrait and colour
 * scheme, points every listed canvas at the main camera and starts PreSkillTask. That coroutine
 * collapses the background band and head mask, reveals them as the head slides in, holds while the
 * head drifts, then collapses them as the head leaves. It then invokes the optional callback and
 * destroys this object, while Update scrolls the speed-line texture the whole time.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class CampaignPreLevel3Skill : MonoBehaviour
{
    [SerializeField]
    private Canvas canvas;
    [SerializeField]
    private RectTransform headUI;
    [SerializeField]
    private Image headImage;
    [SerializeField]
    private List<Sprite> headSprites = new List<Sprite>();
    [SerializeField]
    private RectTransform HeadMaskUI;
    [SerializeField]
    private RectTransform BGUI;
    [SerializeField]
    private Image BGImage;
    [SerializeField]
    private List<Color> bgColors = new List<Color>();
    [SerializeField]
    private Image GradientImage;
    [SerializeField]
    private List<Color> graidentColors = new List<Color>();
    [SerializeField]
    private RawImage SpeedLineRawImage;
    [SerializeField]
    private GameObject particles;
    [SerializeField]
    private Canvas[] canvases;

    /// <summary>
    /// Optional action run once the animation ends, just before the object is destroyed; stays null
    /// when Init receives none.
    /// </summary>
    private UnityEngine.Events.UnityAction callback;

    // Use this for initialization
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        // Shifting uvRect.x by 0.75 per second scrolls the speed-line texture sideways; at 60 fps
        // that is 0.0125 per frame.
        Rect rect = SpeedLineRawImage.uvRect;
        SpeedLineRawImage.uvRect = new Rect(rect.x + Time.deltaTime * 0.75f, rect.y, rect.width, rect.height);
    }

    public enum BGColor
    {
        Red,
        Blue,
        Yellow,
        Green
    }

    public enum CharacterPortrait
    {
        Squire,
        Knight
    }

    public void Init(CharacterPortrait characterPortrait, BGColor color, UnityEngine.Events.UnityAction callback = null)
    {
        // Needs an object tagged MainCamera that has a Camera component, so that every canvas in
        // canvases renders through it.
        Camera cam = GameObject.FindGameObjectWithTag("MainCamera").GetComponent<Camera>();
        foreach (Canvas can in canvases)
        {
            can.worldCamera = cam;
        }

        // Squire maps to headSprites[0] and Knight to headSprites[1], so the list needs at least
        // two entries.
        switch (characterPortrait)
        {
            case CharacterPortrait.Squire:
                headImage.sprite = headSprites[0];
                break;
            case CharacterPortrait.Knight:
                headImage.sprite = headSprites[1];
                break;
        }

        // Colours index bgColors and graidentColors in enum order (Red 0 through Green 3), so both
        // lists need four entries.
        switch (color)
        {
            case BGColor.Red:
                BGImage.color = bgColors[0];
                GradientImage.color = graidentColors[0];
                break;
            case BGColor.Blue:
                BGImage.color = bgColors[1];
                GradientImage.color = graidentColors[1];
                break;
            case BGColor.Yellow:
                BGImage.color = bgColors[2];
                GradientImage.color = graidentColors[2];
                break;
            case BGColor.Green:
                BGImage.color = bgColors[3];
                GradientImage.color = graidentColors[3];
                break;
        }

        this.callback = callback;
        StartCoroutine(PreSkillTask());
    }

    private IEnumerator PreSkillTask()
    {
        // The heights set in the scene are saved as reveal targets before both bands are collapsed
        // to zero and the head is parked offscreen at x 2000.
        float bgui_Y = BGUI.sizeDelta.y;
        float headmaskui_Y = HeadMaskUI.sizeDelta.y;

        BGUI.sizeDelta = new Vector2(BGUI.sizeDelta.x, 0f);
        HeadMaskUI.sizeDelta = new Vector2(HeadMaskUI.sizeDelta.x, 0f);
        headUI.anchoredPosition = new Vector2(2000f, headUI.anchoredPosition.y);

        yield return new WaitForSeconds(0.2f);
        LeanTween.value(BGUI.gameObject, 0f, bgui_Y, 0.2f).setOnUpdate((float v) =>
        {
            Vector2 size = new Vector2(BGUI.sizeDelta.x, v);
            BGUI.sizeDelta = size;
            // Mask height follows the background's fraction: with a 400 background and a 300 mask,
            // v = 200 gives 0.5, so the mask is 150.
            HeadMaskUI.sizeDelta = new Vector2(HeadMaskUI.sizeDelta.x, Mathf.InverseLerp(0f, bgui_Y, v) * headmaskui_Y);
        });
        LeanTween.moveX(headUI, 760f, 0.2f).setEase(LeanTweenType.linear);

        yield return new WaitForSeconds(0.2f);
        // Each wait matches the tween before it, so the steps run back to back: 0.2 s entrance to
        // 760, a 2 s drift to 640, then a 0.2 s exit, about 2.6 s in all.
        LeanTween.moveX(headUI, 640f, 2f).setEase(LeanTweenType.linear);

        yield return new WaitForSeconds(2f);
        LeanTween.value(BGUI.gameObject, bgui_Y, 0f, 0.2f).setOnUpdate((float v) =>
        {
            Vector2 size = new Vector2(BGUI.sizeDelta.x, v);
            BGUI.sizeDelta = size;
            HeadMaskUI.sizeDelta = new Vector2(HeadMaskUI.sizeDelta.x, Mathf.InverseLerp(0f, bgui_Y, v) * headmaskui_Y);
        });
        LeanTween.moveX(headUI, -400f, 0.2f).setEase(LeanTweenType.linear);
        yield return new WaitForSeconds(0.2f);
        
        // The callback runs before Destroy, while this object still exists.
        if(callback != null)
        {
            callback();
        }
        Destroy(gameObject);
    }
}
