using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class CreditsPoolData : MonoBehaviour
{
    private float spawnDelay = 0.5f;

    private float spawnTimeOutDelay = 5.0f;

    public Transform mainParent;

    public Transform poolParent;

    public Transform backersParent;

    public GameObject backersParentObj;

    private VNCreditsData creditsData;

    private float m_CreditsBGMLength;

    private bool fromExtras;

    [Space]
    [SerializeField]
    private Image m_backGround;

    [Space]
    [SerializeField]
    private Image m_BGWhite;

    [SerializeField]
    private LayoutElement spacer;

    [Space]
    public List<GameObject> pooledBlankSpaces;

    public List<GameObject> pooledBlankSpace2s;

    public List<GameObject> pooledBlankSpace3s;

    public List<GameObject> pooledCreditsMainHeader;

    public List<GameObject> pooledCreditsSubHeader;

    public List<GameObject> pooledCreditsText;

    public List<GameObject> pooledCreditsRole;

    public List<GameObject> pooledCreditsBackers;

    public List<GameObject> pooledCreditsImages;

    private List<GameObject> queuedObjects;

    private bool didCompleteCreditsView;

    private int count = 1;

    private int colDirect = 1;

    private bool hasEnded;

    private BELRENEXAction m_OnEnd;

    [SerializeField]
    private string clip;

    [SerializeField]
    private string clip2;

    [SerializeField]
    private InputManager inputManager;

    private int backersCounter;

    private bool isCast;

    private void Awake()
    {
        queuedObjects = new List<GameObject>();
    }

    public void Init(BELRENEXAction OnEnd, bool isFromExtras)
    {
        GetComponent<Canvas>().worldCamera = BELRENEXSingletonBase<PopupService>.Instance.mainCamera;
        m_OnEnd = OnEnd;
        fromExtras = true;
        m_backGround.color = new Color(255f, 255f, 255f, 0f);
        m_BGWhite.color = new Color(255f, 255f, 255f, 0f);
        TransitionHandler.Instance.OnFadeOutDone += OnStart;
        TransitionHandler.Instance.FadeOutScene(true);
        if ((bool)inputManager)
        {
            inputManager.Init();
            if (GameData.INPUT_DEVICE == INPUT_DEVICE_ENUM.CONTROLLER)
            {
                inputManager.AssignFunctions(KBKeyTypes.OnScrollPositive, HandleEnd, "skipText");
            }
            inputManager.AssignFunctions(KBKeyTypes.OnEscapePressed, HandleEnd, "skipText");
        }
    }

    private void OnStart()
    {
        ActionSelectionScript actionSelectionScript = Object.FindObjectOfType<ActionSelectionScript>();
        if (actionSelectionScript != null)
        {
            actionSelectionScript.waifuAnimations.gameObject.SetActive(false);
        }
        BELRENEXSingletonBase<SoundService>.Instance.PlayBGM(clip);
        TransitionHandler.Instance.OnFadeOutDone -= OnStart;
        creditsData = ObriTro.GameLoader.Instance.CreditsData;
        m_backGround.color = new Color(255f, 255f, 255f, 255f);
        m_BGWhite.color = new Color(255f, 255f, 255f, 255f);
        GetComponent<CanvasGroup>().alpha = 1f;
        SpawnBlankSpace();
        StartCoroutine(StartPoolRoutine());
        TransitionHandler.Instance.OnFadeInStart += ScrollPanel;
        TransitionHandler.Instance.OnFadeInDone += Instance_OnFadeInDone;
    }

    private void Instance_OnFadeInDone()
    {
        TransitionHandler.Instance.OnFadeInDone -= Instance_OnFadeInDone;
    }

    private void ScrollPanel()
    {
        TransitionHandler.Instance.OnFadeInStart -= ScrollPanel;
        m_CreditsBGMLength = BELRENEXSingletonBase<SoundService>.Instance.GetBGMSource().clip.length - 2f;
        AudioClip regularAsset = BELRENEXSingletonBase<AssetService>.Instance.GetRegularAsset<AudioClip>(AssetBundleConstants.SOUND_ASSETS, clip2);
        m_CreditsBGMLength += regularAsset.length * 2f;
        iTween.MoveAdd(mainParent.gameObject, iTween.Hash("y", 410, "time", m_CreditsBGMLength, "easetype", iTween.EaseType.linear, "space", Space.World, "oncompletetarget", base.gameObject, "oncomplete", "HandleCompleteEnd"));
    }

    public void HandleCompleteEnd()
    {
        didCompleteCreditsView = true;
        HandleEnd();
    }

    public void HandleEnd()
    {
        TransitionHandler.Instance.OnFadeOutDone += CloseCredits;
        TransitionHandler.Instance.OnFadeInDone += Instance_OnFadeInDone1;
        TransitionHandler.Instance.FadeOutScene(true);
    }

    private void Instance_OnFadeInDone1()
    {
        TransitionHandler.Instance.OnFadeInDone -= Instance_OnFadeInDone1;
    }

    public void CloseCredits()
    {
        ActionSelectionScript actionSelectionScript = Object.FindObjectOfType<ActionSelectionScript>();
        if (actionSelectionScript != null)
        {
            actionSelectionScript.waifuAnimations.gameObject.SetActive(true);
        }
        TransitionHandler.Instance.OnFadeOutDone -= CloseCredits;
        BELRENEXSingletonBase<SoundService>.Instance.PlayBGM("BGMMainMenu");
        if (m_OnEnd != null)
        {
            m_OnEnd(didCompleteCreditsView);
        }
        else
        {
            BELRENEXSingletonBase<PopupService>.Instance.CloseTopestPopup();
        }
    }

    public void RemoveFromQueue(GameObject obj)
    {
        CreditsRoleContent component = obj.GetComponent<CreditsRoleContent>();
        if ((bool)component)
        {
            foreach (GameObject roleObj in component.roleObjs)
            {
                Object.Destroy(roleObj);
            }
            component.roleObjs.Clear();
        }
        if (pooledCreditsBackers.Contains(obj))
        {
            backersCounter++;
            if (backersCounter == 3)
            {
                spacer.minHeight += 32f;
                backersCounter = 0;
            }
        }
        else
        {
            spacer.minHeight += obj.GetComponent<RectTransform>().rect.height;
        }
        obj.transform.SetParent(pooledCreditsBackers.Contains(obj) ? backersParent : poolParent);
        queuedObjects.Remove(obj);
    }

    private IEnumerator MoveToQueue(GameObject obj, Transform customParent = null)
    {
        obj.transform.SetParent((customParent != null) ? customParent : mainParent);
        queuedObjects.Add(obj);
        if (!pooledCreditsBackers.Contains(obj))
        {
            int queuedTexts = 0;
            foreach (GameObject queuedObject in queuedObjects)
            {
                if (!pooledCreditsBackers.Contains(queuedObject))
                {
                    queuedTexts++;
                }
            }
            if (queuedTexts >= 30)
            {
                yield return new WaitForSeconds(spawnTimeOutDelay);
            }
        }
        else if (queuedObjects.Count >= 95)
        {
            yield return new WaitForSeconds(3f);
        }
    }

    private IEnumerator StartPoolRoutine()
    {
        foreach (VNCreditsMainHeader item in creditsData.VNCreditsMainHeader)
        {
            yield return StartCoroutine(SpawnCreditsMainHeader(item));
        }
    }

    private IEnumerator SpawnCreditsMainHeader(VNCreditsMainHeader mainHeader)
    {
        if (mainHeader.name != "")
        {
            foreach (GameObject pooledCreditsMainHeader in this.pooledCreditsMainHeader)
            {
                if (!queuedObjects.Contains(pooledCreditsMainHeader))
                {
                    pooledCreditsMainHeader.GetComponentInChildren<Text>().text = mainHeader.name;
                    yield return StartCoroutine(MoveToQueue(pooledCreditsMainHeader));
                    break;
                }
            }
        }
        foreach (VNCreditsSubHeader item in mainHeader.VNCreditsSubHeader)
        {
            yield return StartCoroutine(SpawnCreditsSubHeader(item));
        }
        string format = mainHeader.VNCreditsSubHeader[mainHeader.VNCreditsSubHeader.Count - 1].format;
        if (format != "3" && format != "4")
        {
            if (count == creditsData.VNCreditsMainHeader.Count)
            {
                yield return StartCoroutine(SpawnBlankSpace3());
            }
            else
            {
                yield return StartCoroutine(SpawnBlankSpace3());
            }
        }
        count++;
    }

    private IEnumerator SpawnCreditsSubHeader(VNCreditsSubHeader subHeader)
    {
        if (subHeader.name != "")
        {
            foreach (GameObject pooledCreditsSubHeader in this.pooledCreditsSubHeader)
            {
                if (!queuedObjects.Contains(pooledCreditsSubHeader))
                {
                    pooledCreditsSubHeader.GetComponentInChildren<Text>().enabled = true;
                    pooledCreditsSubHeader.GetComponentInChildren<Text>().text = subHeader.name;
                    yield return StartCoroutine(MoveToQueue(pooledCreditsSubHeader));
                    break;
                }
            }
        }
        yield return StartCoroutine(SpawnContents(subHeader));
    }

    private IEnumerator SpawnContents(VNCreditsSubHeader subHeader)
    {
        switch (subHeader.format)
        {
            case "1":
                {
                    foreach (VNCreditsText item in subHeader.VNCreditsText)
                    {
                        yield return SpawnCreditsText(item);
                        yield return new WaitForSeconds(spawnDelay);
                    }
                    yield break;
                }
            case "2":
                {
                    int roleCount = 1;
                    foreach (VNCreditsRole item2 in subHeader.VNCreditsRole)
                    {
                        isCast = false;
                        yield return StartCoroutine(SpawnCreditsRole(item2));
                        if (!isCast && roleCount < subHeader.VNCreditsRole.Count)
                        {
                            yield return StartCoroutine(SpawnBlankSpace3());
                            roleCount++;
                        }
                        yield return new WaitForSeconds(spawnDelay);
                    }
                    yield break;
                }
            case "3":
                colDirect = 1;
                GameObject obj = Instantiate(backersParentObj, mainParent);
                yield return StartCoroutine(MoveToQueue(obj));
                foreach (VNCreditsText item3 in subHeader.VNCreditsText)
                {
                    yield return SpawnCreditsBackers(obj, item3);
                    yield return new WaitForSeconds(0.1f);
                }
                yield return StartCoroutine(SpawnBlankSpace3());
                yield break;
            case "4":
                yield return SpawnCreditsImages(subHeader);
                yield break;
            default:
                yield break;
        }
    }

    public IEnumerator SpawnCreditsText(VNCreditsText creditsText, Transform objParent = null)
    {
        foreach (GameObject pooledCreditsText in this.pooledCreditsText)
        {
            if (!queuedObjects.Contains(pooledCreditsText))
            {
                pooledCreditsText.GetComponentInChildren<Text>().enabled = true;
                pooledCreditsText.GetComponentInChildren<Text>().text = creditsText.Value;
                yield return StartCoroutine(MoveToQueue(pooledCreditsText, objParent));
                break;
            }
        }
    }

    private IEnumerator SpawnCreditsRole(VNCreditsRole creditsRole)
    {
        foreach (GameObject pooledCreditsRole in this.pooledCreditsRole)
        {
            if (!queuedObjects.Contains(pooledCreditsRole))
            {
                pooledCreditsRole.GetComponentInChildren<Text>().enabled = true;
                pooledCreditsRole.GetComponent<CreditsRoleContent>().RoleText.text = creditsRole.name;
                switch (creditsRole.alignment)
                {
                    case "right":
                        pooledCreditsRole.GetComponentInChildren<Text>().transform.parent.gameObject.GetComponent<VerticalLayoutGroup>().childAlignment = TextAnchor.UpperRight;
                        isCast = true;
                        break;
                    case "center":
                        pooledCreditsRole.GetComponentInChildren<Text>().transform.parent.gameObject.GetComponent<VerticalLayoutGroup>().childAlignment = TextAnchor.UpperCenter;
                        pooledCreditsRole.GetComponentInChildren<Text>().transform.parent.gameObject.GetComponent<VerticalLayoutGroup>().padding.right = 0;
                        isCast = false;
                        break;
                }
                foreach (VNCreditsText node in creditsRole.VNCreditsText)
                {
                    CreditsRoleContent component = pooledCreditsRole.GetComponent<CreditsRoleContent>();
                    GameObject gameObject = Instantiate(component.NameText, component.NameParent.transform, false);
                    gameObject.SetActive(true);
                    gameObject.GetComponentInChildren<Text>().text = node.Value;
                    component.roleObjs.Add(gameObject);
                }
                yield return StartCoroutine(MoveToQueue(pooledCreditsRole));
                break;
            }
        }
    }

    private IEnumerator SpawnCreditsBackers(GameObject obj, VNCreditsText name)
    {
        foreach (GameObject pooledCreditsBackers in this.pooledCreditsBackers)
        {
            if (!queuedObjects.Contains(pooledCreditsBackers))
            {
                pooledCreditsBackers.SetActive(true);
                Text componentInChildren = pooledCreditsBackers.GetComponentInChildren<Text>();
                if ((bool)componentInChildren)
                {
                    componentInChildren.text = name.Value;
                }
                else
                {
                    TextMeshProUGUI componentInChildren2 = pooledCreditsBackers.GetComponentInChildren<TextMeshProUGUI>();
                    if ((bool)componentInChildren2)
                    {
                        componentInChildren2.text = name.Value;
                    }
                    else
                    {
                        Debug.LogError("Backers obj has no text component!");
                    }
                }
                switch (colDirect)
                {
                    case 1:
                        yield return StartCoroutine(MoveToQueue(pooledCreditsBackers, obj.GetComponent<CreditsBackersContents>().Column1.transform));
                        colDirect++;
                        break;
                    case 2:
                        yield return StartCoroutine(MoveToQueue(pooledCreditsBackers, obj.GetComponent<CreditsBackersContents>().Column2.transform));
                        colDirect++;
                        break;
                    case 3:
                        yield return StartCoroutine(MoveToQueue(pooledCreditsBackers, obj.GetComponent<CreditsBackersContents>().Column3.transform));
                        colDirect = 1;
                        break;
                }
                break;
            }
        }
    }

    public IEnumerator SpawnCreditsImages(VNCreditsSubHeader subHeader)
    {
        foreach (GameObject pooledCreditsImage in pooledCreditsImages)
        {
            if (queuedObjects.Contains(pooledCreditsImage))
            {
                continue;
            }
            foreach (VNCreditsRow item in subHeader.VNCreditsRow)
            {
                GameObject gameObject = Instantiate(pooledCreditsImage.GetComponent<CreditsImages>().Row, pooledCreditsImage.transform, false);
                gameObject.SetActive(true);
                foreach (VNCreditsText item2 in item.VNCreditsText)
                {
                    GameObject gameObject2 = Instantiate(pooledCreditsImage.GetComponent<CreditsImages>().Logo, gameObject.transform, false);
                    gameObject2.SetActive(true);
                    gameObject2.GetComponent<Image>().sprite = BELRENEXSingletonBase<AssetService>.Instance.GetRegularAsset<Sprite>(AssetBundleConstants.SPRITENV_ASSETS, item2.Value);
                }
            }
            yield return StartCoroutine(MoveToQueue(pooledCreditsImage));
            break;
        }
    }

    public void SpawnBlankSpace()
    {
        foreach (GameObject pooledBlankSpace in pooledBlankSpaces)
        {
            if (!queuedObjects.Contains(pooledBlankSpace))
            {
                StartCoroutine(MoveToQueue(pooledBlankSpace));
                break;
            }
        }
    }

    private IEnumerator SpawnBlankSpace2()
    {
        foreach (GameObject pooledBlankSpace2 in pooledBlankSpace2s)
        {
            if (!queuedObjects.Contains(pooledBlankSpace2))
            {
                yield return StartCoroutine(MoveToQueue(pooledBlankSpace2));
                break;
            }
        }
    }

    private IEnumerator SpawnBlankSpace3()
    {
        foreach (GameObject pooledBlankSpace3 in pooledBlankSpace3s)
        {
            if (!queuedObjects.Contains(pooledBlankSpace3))
            {
                yield return StartCoroutine(MoveToQueue(pooledBlankSpace3));
                break;
            }
        }
    }
}
