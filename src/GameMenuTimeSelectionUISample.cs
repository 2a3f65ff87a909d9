/*
 * Test panel for time passage that disables the 1, 3 and 5 hour buttons when their durations would
 * cross into a new day, and passes the chosen duration to an activity.
 */
using UnityEngine;
using UnityEngine.UI;

public class GameMenuTimeSelectionUISample : MonoBehaviour
{

    //To test the time passage UI

    TownController townController;

    public TownActivityBase activity;

    public Button oneHrButton;
    public Button threeHrButton;
    public Button fiveHourButton;

    void OnEnable()
    {
        townController = TownController.Instance;
        oneHrButton.interactable = !townController.CurrentDateTime.CheckIfNewDay(30 + 180);
        threeHrButton.interactable = !townController.CurrentDateTime.CheckIfNewDay(30 + 300);
        fiveHourButton.interactable = !townController.CurrentDateTime.CheckIfNewDay(30 + 420);
    }

    /// <summary>
    /// The duration is set first because SelectActivity runs the activity with it.
    /// </summary>
    public void DoActivity(int mins)
    {
        activity.SetTimeDuration(mins);
        activity.SelectActivity();
    }

}
