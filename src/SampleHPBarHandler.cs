/*
 * Keeps an HP bar in step with one campaign character. Each LateUpdate it refreshes the fill and
 * text, follows the character's HP bar anchor, and destroys itself once the character is dead.
 * Init binds the character, and until then LateUpdate does nothing.
 */
using UnityEngine;
using UnityEngine.UI;

public class SampleHPBarHandler : MonoBehaviour
{
    [SerializeField]
    public GameObject nameContainer;
    [SerializeField]
    public Text hpText;
    [SerializeField]
    public Text lvlText;
    [SerializeField]
    public Text nameText;
    [SerializeField]
    public Image hpBar;
    [SerializeField]
    public StatusIconContainer statusIconContainer;

    private CampaignCharacterController assignedCharacter;

    private bool setHPUnknown;

    void LateUpdate()
    {
        if (assignedCharacter != null){
            //neither frantically changing the health status would be nice; nor calculating every frame; 
            //but most probably don't have tons of enemies.
            hpBar.fillAmount = ((float)assignedCharacter.CharacterData.HP) / ((float)assignedCharacter.CharacterData.MaxHP);
            // When set, the HP text reads "???" while the bar still shows the real ratio.
            if(setHPUnknown)
            {
                hpText.text = "???";
            }
            else
            {
                hpText.text = assignedCharacter.CharacterData.GetHPStatus();
            }


            //if character is dead, destroy the UI
            if (assignedCharacter.CharacterData.IsDead){
                // Destroy takes effect at the end of the frame, so the position code below still
                // runs this frame.
                Destroy(this.gameObject);

            }
        }

        if (assignedCharacter == null)
        {
            return;
        }

        if (assignedCharacter.characterSpriteController.HPBarPosition != null)
        {
            transform.position = assignedCharacter.characterSpriteController.HPBarPosition.position;
        }
        else
        {
            // Without an anchor, the bar sits 1.5 units above the character's origin.
            transform.position = assignedCharacter.transform.position + new Vector3(0f, 1.5f, 0);
        }
    }

    public void Init(CampaignCharacterController character, string name, bool showName, bool setHPUnknown = false)
    {
        this.assignedCharacter = character;
        this.nameText.text = name;
        this.nameContainer.SetActive(showName);
        this.setHPUnknown = setHPUnknown;
    }

    public void UpdateStatusIcons()
    {
        // Init must have run first, because assignedCharacter is read directly here.
        statusIconContainer.UpdateStatusIcons(assignedCharacter.CharacterData.CharacterActiveStatusEffects.m_ActiveStatuses);
    }
}
