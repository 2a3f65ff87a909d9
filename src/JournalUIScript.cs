using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class JournalUIScript : MonoBehaviour
{
    #region Variables

    private List<GirlController> girlControllers;

    [SerializeField] private RectTransform aHeart;
    [SerializeField] private RectTransform gHeart;
    [SerializeField] private RectTransform bHeart;
    [SerializeField] private RectTransform kHeart;
    [SerializeField] private RectTransform vHeart;

    private List<GameObject> particleHearts = new List<GameObject>();
    private UnityEngine.Events.UnityAction backAction;

    [SerializeField] GameObject[] ResetButtons;

    #endregion

    #region Methods
    public void Init(UnityEngine.Events.UnityAction onBackAction = null)
    {
        GetComponentInParent<Canvas>().worldCamera = PopupService.Instance.mainCamera;

        backAction = onBackAction;

        sortOrder = GetComponentInParent<Canvas>().sortingOrder;

        if (particleHearts.IsNullOrEmpty())
        {
            girlControllers = DataContainerBase<GirlsDataContainer>.Instance.GirlsList;
            foreach (GirlController g in girlControllers)
            {
                switch (g.GirlID)
                {

                    case Girls.FARMER:
                        particleHearts.Add(SetupHeart(Girls.FARMER, InitializeHeart(aHeart)));
                        break;

                    case Girls.PRINCESS:
                        particleHearts.Add(SetupHeart(Girls.PRINCESS, InitializeHeart(bHeart)));
                        break;

                    case Girls.NURSE:
                        particleHearts.Add(SetupHeart(Girls.NURSE, InitializeHeart(gHeart)));
                        break;

                    case Girls.WARRIOR:
                        particleHearts.Add(SetupHeart(Girls.WARRIOR, InitializeHeart(vHeart)));
                        break;

                    case Girls.HANDMAIDEN:
                        particleHearts.Add(SetupHeart(Girls.HANDMAIDEN, InitializeHeart(kHeart)));
                        break;
                }
            }
        }
    }

    public void CloseJournal()
    {
        foreach (GameObject particle in particleHearts)
        {
            Destroy(particle);
        }

        PopupService.Instance.CloseTopestPopup();
        backAction?.Invoke();
    }

    public GameObject InitializeHeart(Transform parent)
    {
        GameObject particle = Instantiate((AssetService.Instance.LoadFromResource("Particles/VN", "BeatingHeart") as GameObject), parent);
        return particle;
    }

    public GameObject SetupHeart(Girls girl, GameObject particle)
    {
        GirlData.ArcNumber girlArc = DataContainerBase<GirlsDataContainer>.Instance.GetGirl(girl).girlData.GetHighestAnimatedArc();

        particle.GetComponent<GirlHeartScript>().Init(girlArc);

        particle.GetComponent<GirlHeartScript>().particle.GetComponent<ParticleSystemRenderer>().sortingOrder = sortOrder + 1;

        particle.transform.localPosition = new Vector3(0, 0, 0);
        return particle;
    }

    int sortOrder;

    public void ResetGrill(int target)
    {
        
    }

    #endregion
}
