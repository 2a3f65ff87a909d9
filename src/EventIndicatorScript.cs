/*
 * Keeps the indicator visible only while the chosen stat has level 0 and no experience and the
 * training button is interactable. Once it is hidden, Update stops running.
 */
using UnityEngine;

public class EventIndicatorScript : MonoBehaviour
{
    [SerializeField]
    private UnityEngine.UI.Button trainingButton;

    [SerializeField]
    private PlayerStats trainType;

    private void Update()
    {
        if (base.gameObject.activeInHierarchy)
        {
            PlayerStat stat = DataContainerBase<PlayerDataContainer>.Instance.GetStat(trainType);
            base.gameObject.SetActive(stat.Level == 0 && stat.CurrentExp == 0f && trainingButton.interactable);
        }
    }
}
