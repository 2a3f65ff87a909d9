using UnityEngine;
using UnityEngine.UI;

public class CalendarEventDescCellScript : MonoBehaviour {

    [SerializeField]
    private Text eventDescription;
    [SerializeField]
    private GameObject breakLine;
    
    public void Init(string _eventDescription, bool isLast)
    {
        eventDescription.text = _eventDescription;
        breakLine.SetActive(!isLast);
    }

}
