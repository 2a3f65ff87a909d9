using UnityEngine;
using UnityEngine.UI;

public class InteractionButton : MonoBehaviour {

    [SerializeField]
    private Button button;
    [SerializeField]
    private Text text;

    public void Init(InteractionData interactionData) {
        text.text = interactionData.name;

        button.interactable = interactionData.interactable;
        button.onClick.AddListener(interactionData.action);
    }

    // Use this for initialization
    void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
