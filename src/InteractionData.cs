/*
 * A label, an enabled state and a click callback that InteractionButton.Init applies to one
 * button.
 */
using UnityEngine.Events;

public class InteractionData {

    public string name;
    public bool interactable;
    public UnityAction action;

    public InteractionData(string name, bool interactable, UnityAction action) {
        this.name = name;
        this.interactable = interactable;
        this.action = action;
    }
}
