/*
 * Fills an item cell with an image, an "x"-prefixed count and one star per tier level. It stores
 * the name and description so that hovering can show them in a tooltip drawn above the cell's
 * canvas.
 */
using UnityEngine;
using UnityEngine.UI;

public class StatsUIItemCellScript : MonoBehaviour {
    public Image itemImage;
    public string itemDescription;
    public string itemName;

    public Text itemNameText;
    public Text itemCountText;
    public Text itemDescriptionText;

    public GameObject tooltipObj;
    public GameObject starObj;

    public void Init(Sprite _itemImage, string name, string description, int _itemCount, int _tier) {
        // A tier of 0 spawns 1 star and a tier of 2 spawns 3, while a negative tier spawns none.
        if (_tier >= 0) {
            SpawnTier(_tier + 1);
        }

        if (_itemImage != null) {
            itemImage.sprite = _itemImage;
        } else {
            Debug.Log("NO IMAGE FOUND ON RESOURCES");
            itemImage.sprite = null;
        }

        // Sorting one above the parent canvas draws the tooltip over this cell.
        tooltipObj.GetComponent<Canvas>().sortingOrder = GetComponentInParent<Canvas>().sortingOrder + 1;
        itemName = name;
        itemDescription = description;
        itemCountText.text = "x"+_itemCount.ToString();
    }

    private void SpawnTier(int times) {
        for (int i = 0; i < times; i++) {
            // Each clone is placed beside the starObj template under its parent and activated,
            // while the template itself is left unchanged.
            Instantiate(starObj, starObj.transform.parent).SetActive(true);
        }
    }

    /// <summary>
    /// Show tooltip on hovering over the ui
    /// </summary>
    public void OnHoverEnter() {
        tooltipObj.SetActive(true);
        itemNameText.text = itemName;
        itemDescriptionText.text = itemDescription;
    }

    /// <summary>
    /// Hide tooltip on hovering off the ui
    /// </summary>
    public void OnHoverExit() {
        tooltipObj.SetActive(false);
    }
}
