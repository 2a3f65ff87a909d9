/*
 * Decides which character figure shows at each place slot and sets up each figure. Each PlaceSlots
 * groups figures that share one spot, and ValidateSlot keeps only the figure of the active
 * character with the highest Affection. TownGrillSlot binds one figure to a character config: it
 * loads the sprites for its state and distance, sets the button sprites and eye overlay, and
 * forwards clicks to the parent PlaceGirlController.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class TownGirlSlotValidator : MonoBehaviour
{
    [System.Serializable]
    public class PlaceSlots
    {
        public TownGrillSlot[] girlsInSlot;

        public void ValidateSlot()
        {
            // Starts below zero, so any Affection of 0 or more beats it; because the comparison is
            // strict, ties keep the earlier slot.
            float s_max = -1f;
            Girls t_toActivate = Girls.NOTGIRL;

            // Gets the "favorite" girl in this slot
            for (int i = 0; i < girlsInSlot.Length; i++)
            {
                // Only figures active at this point compete, and each one is hidden as it is read.
                // For example, active figures with Affection 10, 25 and 25 pick the first 25.
                if (girlsInSlot[i].gameObject.activeSelf)
                {
                    Girls p_grill = girlsInSlot[i].GetAssignedGrill();
                    if (DataContainerBase<GirlsDataContainer>.Instance.GetGirl(p_grill).Affection > s_max)
                    {
                        t_toActivate = p_grill;
                        s_max = DataContainerBase<GirlsDataContainer>.Instance.GetGirl(p_grill).Affection;
                    }

                    girlsInSlot[i].gameObject.SetActive(false);
                }
            }

            // Shows every figure whose assigned girl is the winner, including figures that were
            // inactive before, and hides the rest. If no figure was active, the winner stays
            // NOTGIRL, and only figures assigned NOTGIRL are shown.
            for (int i = 0; i < girlsInSlot.Length; i++)
            {
                if (girlsInSlot[i].GetAssignedGrill() == t_toActivate)
                {
                    girlsInSlot[i].gameObject.SetActive(true);
                }

                else
                {
                    girlsInSlot[i].gameObject.SetActive(false);
                }
            }
        }
    }

    [SerializeField]
    public PlaceSlots[] slots;

    public void ValidateSlots()
    {
        // Each slot group is checked independently of the others.
        foreach (PlaceSlots slot in slots)
        {
            slot.ValidateSlot();
        }
    }
}

public class TownGrillSlot : MonoBehaviour
{
    public GrillStates ForState
    {
        get
        {
            return forState;
        }
    }

    public Button GrillButton
    {
        get
        {
            return grillButton;
        }
    }
    public SpotDistance spotDistance;
    [SerializeField]
    [Tooltip("Default girl in this slot- used in non RNG assigning")]
    private List<Girls> DefaultGirl = new List<Girls>();
    [SerializeField]
    private GrillStates forState;
    [SerializeField]
    private Button grillButton;
    [SerializeField]
    private Image shadow;
    public bool hasGrill;
    [SerializeField]
    private Girls AssignedGrill;

    private Image GrillImage
    {
        get
        {
            if (grillButton != null)
            {
                return grillButton.image;
            }

            Debug.LogError("No image found desu");
            return null;
        }
    }

    private PlaceGirlController controller;


    public Girls GetAssignedGrill()
    {
        return AssignedGrill;
    }

    public void Assign(SelectableGrillData config)
    {
        // The parent controller is looked up here as well as in OnEnable, so it is set whichever
        // of the two runs first.
        controller = GetComponentInParent<PlaceGirlController>();

        AssignedGrill = config.AssignedGirl;

        // GetButtonState loads the sprites first, so SelectedNormalSprite on the next lines
        // matches this state and distance.
        SpriteState s_state = config.GetButtonState(ForState, spotDistance);
        SelectableSpritesData s_spriteData = config.GetSpriteData(ForState);

        grillButton.spriteState = s_state;
        grillButton.image.sprite = config.SelectedNormalSprite;

        // The eye overlay is set up only when OnEnable found a "Character/Eye" child.
        if (eyeTransform != null)
        {
            eyeTransform.anchoredPosition = s_spriteData.EyePos;
            eyeTransform.sizeDelta = s_spriteData.EyeScale;

            eyeBlinkAnimator.runtimeAnimatorController = config.EyeBlinkController;
        }

        hasGrill = true;
    }

    public bool CanHaveGrill(Girls grill)
    {
        // Only characters listed in DefaultGirl are accepted for this slot.
        return DefaultGirl.Contains(grill);
    }

    public void OnGrillClick()
    {
        // Passes the girl as its integer value along with the button's RectTransform.
        controller.OnGirlClick((int)AssignedGrill, grillButton.GetComponent<RectTransform>());
    }

    private RectTransform eyeTransform;
    private Animator eyeBlinkAnimator;

    private void OnEnable()
    {
        controller = GetComponentInParent<PlaceGirlController>();

        if (transform.Find("Character/Eye") != null)
        {
            eyeTransform = transform.Find("Character/Eye").gameObject.GetComponent<RectTransform>();
        }
        // Takes the first Animator found on this object or its children.
        eyeBlinkAnimator = GetComponentInChildren<Animator>();
    }
}
