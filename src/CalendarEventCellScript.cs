using UnityEngine;
using UnityEngine.UI;

public class CalendarEventCellScript : MonoBehaviour {

    [SerializeField]
    private Image eventChibi;
    [SerializeField]
    private Text eventName;
    [HideInInspector]
    public string key;

    private CalendarEventDescScript script;

	public void Init(CalendarEventDescScript _script, string _key, Sprite _eventChibi, string _eventName)
    {
        this.script = _script;
        this.key = _key;
        this.eventChibi.sprite = _eventChibi;
        this.eventName.text = _eventName;
    }

    public void SelectEvent()
    {
        this.script.SelectEvent(key);
        
    }
}
