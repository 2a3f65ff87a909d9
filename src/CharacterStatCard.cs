/*
 * Shows one character's portrait, name, HP and charge, reading the assigned CampaignCharacterData
 * every frame once Init has run. The HP and charge bars fill by current value over maximum. A full
 * charge swaps in a rainbow sprite whose texture offset scrolls over time; anything less restores
 * the default sprite and colour. Status icons change only when UpdateStatusIcons passes the
 * character's active statuses to the StatusIconContainer.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class CharacterStatCard : MonoBehaviour
{
    [SerializeField]
    private Image characterPortrait;
    [SerializeField]
    private Text characterNameText;
    [SerializeField]
    private Text hpText;
    [SerializeField]
    private Image hpBar;
	[SerializeField]
	private GameObject chargeBarPanel;
    [SerializeField]
    private Text chargeBarText;
    [SerializeField]
    private Image chargeBar;
    [SerializeField]
    private StatusIconContainer statusIconContainer;


    [SerializeField]
	private Sprite defaultSprite;
	[SerializeField]
	private Sprite rainbowSprite;

	[SerializeField]
	private Color defaultColor;

	/// <summary>
	/// Horizontal scroll of the rainbow texture. It grows by 2 per second while charge is full and
	/// resets to 0 when charge drops.
	/// </summary>
	private float offset = 0f;

    CampaignCharacterData assignedCharacter;

	void Update ()
    {
        if (assignedCharacter != null)
        {
            hpBar.fillAmount = (float)assignedCharacter.HP / (float)assignedCharacter.MaxHP;
            hpText.text = assignedCharacter.GetHPStatus();

			float charge = (float)assignedCharacter.Charge / (float)assignedCharacter.MaxCharge;
            chargeBar.fillAmount = charge;
            // The percentage is truncated, not rounded: 47 of 60 charge is 78.33%, shown as "78%".
            chargeBarText.text = ((int)(((float)assignedCharacter.Charge / (float)assignedCharacter.MaxCharge) * 100)) + "%";

			if (charge >= 1f)
			{
				chargeBar.sprite = rainbowSprite;
				chargeBar.color = Color.white;
				offset += 2f * Time.deltaTime;
				chargeBar.material.SetTextureOffset ("_MainTex", new Vector2 (offset, 0));
			}
			else
			{
				chargeBar.sprite = defaultSprite;
				chargeBar.color = defaultColor;
				offset = 0f;
			}
        }
    }

    /// <summary>
    /// Nothing updates until this runs. It labels the card with AltName and keeps the data
    /// reference, so later HP and charge changes show automatically.
    /// </summary>
    public void Init(CampaignCharacterData characterData, Sprite portraitSprite)
    {
        SetPortrait(portraitSprite);

        characterNameText.text = characterData.AltName;
        assignedCharacter = characterData;
    }

    public void SetPortrait(Sprite portraitSprite)
    {
        // A missing image slot or a null sprite leaves the current portrait unchanged.
        if (characterPortrait == null || portraitSprite == null)
            return;

        characterPortrait.sprite = portraitSprite;
    }

    public void UpdateStatusIcons()
    {
        if (assignedCharacter != null)
        {
            statusIconContainer.UpdateStatusIcons(assignedCharacter.CharacterActiveStatusEffects.m_ActiveStatuses);
        }
    }

    public GameObject ChargeBarPanel
    {
        get { return chargeBarPanel; }
    }
}
