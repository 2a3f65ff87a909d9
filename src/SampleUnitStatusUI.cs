/*
 * Each frame, copies the assigned battler's name into the label and sets the HP bar fill to HP
 * divided by MaxHP.
 */
using UnityEngine;
using UnityEngine.UI;

public class SampleUnitStatusUI : MonoBehaviour
{
    public RPGCharacterController assignedChara;
    public Text charaText;
    public Image hpPanel;
    public Image mpPanel;
    // Update is called once per frame
    void Update()
    {
        charaText.text = assignedChara.rpgCharacterData.Name;
        // Example: 30 HP of 120 fills a quarter of the bar.
        hpPanel.fillAmount = assignedChara.rpgCharacterData.HP/ assignedChara.rpgCharacterData.MaxHP;
    }
}
