/*
 * Shows a training cost. With a controller, selecting this entry turns on its toggle and points
 * the start button's left navigation back at it.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class TrainingButton : MonoBehaviour, ISelectHandler
{
    public int trainCost;
    public GameObject lockObj;
    public Toggle buttonObj;
    public Text costText;
    public Button startButton;

    void Start()
    {
        costText.text = trainCost.ToString();
    }

    /// <summary>
    /// Only the left link changes. The start button's up, down and right links are copied, and the
    /// mode becomes Explicit so the links are used.
    /// </summary>
    public void OnSelect(BaseEventData eventData)
    {
        if (GameData.INPUT_DEVICE == INPUT_DEVICE_ENUM.CONTROLLER)
        {
            buttonObj.isOn = true;

            Navigation nav = new Navigation();
            nav.mode = Navigation.Mode.Explicit;
            nav.selectOnDown = startButton.navigation.selectOnDown;
            nav.selectOnUp = startButton.navigation.selectOnUp;
            nav.selectOnRight = startButton.navigation.selectOnRight;
            nav.selectOnLeft = buttonObj;
            startButton.navigation = nav;
        }
    }
}
