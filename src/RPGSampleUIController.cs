using UnityEngine;

public class RPGSampleUIController : MonoBehaviour
{

    #region UnitStatus

    public Camera mainCamera;
    public GameObject unitStatusObj;
    public GameObject uiPanel;
    RPGController rpgController;

    public void Initialize()
    {
        rpgController = RPGController.Instance;

        //Create unit status panels
        for (int i = 0; i < rpgController.battleCharacters.Count; i++)
        {
            Vector3 screenPosition = mainCamera.WorldToScreenPoint(rpgController.battleCharacters[i].transform.position);
            GameObject unitStatusInstance = GameObject.Instantiate(unitStatusObj, uiPanel.transform, false);

            //offset it slightly
            screenPosition.y-= 20;

            unitStatusInstance.transform.position = screenPosition;
            unitStatusInstance.GetComponent<SampleUnitStatusUI>().assignedChara = rpgController.battleCharacters[i];
        }
    }
    #endregion
    // Start is called before the first frame update
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
    }
}
