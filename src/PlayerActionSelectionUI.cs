using UnityEngine;
using UnityEngine.UI;

public class PlayerActionSelectionUI : MonoBehaviour
{
    public RPGCharacterController player;
    public RPGController rpgController;
    public GameObject playerActionsPanel;
    public GameObject actionStatusPanel;
    public Text actionText;

    // Start is called before the first frame update
    void Start(){

    }

    void OnEnable(){
        if (rpgController == null){
            rpgController = RPGController.Instance;
        }
    }

    // Update is called once per frame
    void Update()
    {
        //if BattleStates.ACTION_SELECTION; show action panel
        if (playerActionsPanel.activeSelf != (rpgController.BattleState == BattleStates.ACTION_SELECTION)){
            playerActionsPanel.SetActive(rpgController.BattleState == BattleStates.ACTION_SELECTION);
        }

        if(rpgController.LatestAction != null)
        {
            actionStatusPanel.SetActive(true);
            actionText.text = rpgController.LatestAction.fullActionString;
        }
        else
        {
            actionStatusPanel.SetActive(false);
        }
    }

    /// <summary>
    /// called from Button ui to set a player action
    /// </summary>
    public void SetPlayerAction(int actionIndex){
        rpgController.SetPlayerAction(player.SelectAction(actionIndex));
    }
}
