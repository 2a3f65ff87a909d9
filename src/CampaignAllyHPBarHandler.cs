/*
 * Each frame, while a character is assigned, fills the HP bar with HP divided by MaxHP and shows
 * the character's HP status text. For example, 30 of 120 HP gives a fill of 0.25.
 */
using UnityEngine;
using UnityEngine.UI;

public class CampaignAllyHPBarHandler : MonoBehaviour
{
	public Image characterPortrait;
	public Text HPText;
	public Image HPBar;
	public Image chargeBar;

	int amount;
	int maxAmount;

    public CampaignCharacterController assignedCharacter;

	void Update()
	{
		if (assignedCharacter != null)
		{
			HPBar.fillAmount = (float)assignedCharacter.CharacterData.HP / (float)assignedCharacter.CharacterData.MaxHP;
			HPText.text = assignedCharacter.CharacterData.GetHPStatus();
		}
	}

	public int Amount
    {
		set
		{
			amount = value;
			// Clamps into 0..maxAmount, so set MaxAmount before Amount. With a max of 100, 150
			// becomes 100 and -5 becomes 0.
			if (amount > maxAmount)
			{
				amount = maxAmount;
			}
			else if (amount < 0)
			{
				amount = 0;
			}
		}
	}

	public int MaxAmount
    {
		set
		{
			maxAmount = value;
		}
	}
}
