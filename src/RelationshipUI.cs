/*
 * Writes a given name into a Text label and a relationship value into a Slider.
 */
using UnityEngine;
using UnityEngine.UI;

public class RelationshipUI : MonoBehaviour {
    public Text grillName;
    public Slider relationshipSlider;

    public void UpdateUI(string name, float rel_value){
        grillName.text = name;
        relationshipSlider.value = rel_value;
    }
}
