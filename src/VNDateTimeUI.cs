/*
 * Writes an in-game date and time into two Text fields each time the object is enabled, taking the
 * value from the time data container when one exists.
 */
using UnityEngine;
using UnityEngine.UI;

public class VNDateTimeUI : MonoBehaviour
{

    public Text timeTxt;
    public Text dateTxt;

    [SerializeField]
    private MedivalDateTime dateTimeToDisplay;

    void OnEnable ()
    {

        // Without a container, the serialized value is shown instead.
        if (DataContainerBase<TimeDataContainer>.Instance != null) {
            dateTimeToDisplay = DataContainerBase<TimeDataContainer>.Instance.CurrentDateTime;
        }

        DisplayDateTime ();
    }

    public void DisplayDateTime ()
    {        
        timeTxt.text = dateTimeToDisplay.GetTimeString ();
        dateTxt.text = dateTimeToDisplay.GetMonthPlain () + " " +  dateTimeToDisplay.GetCurrentDayString () + " " + dateTimeToDisplay.GetDayPlain ();
    }

}
