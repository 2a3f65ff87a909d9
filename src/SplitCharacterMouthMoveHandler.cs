/*
 * Switches a character's mouth part while it speaks. An index above zero picks a talking sprite
 * from the angry or normal array, chosen by the current expression's talking mode. -1, or a 0
 * after a reset, returns to the expression's own Mouth sprite. Sprites are applied by name through
 * the mouth CharacterPart.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

[ExecuteInEditMode]
public class SplitCharacterMouthMoveHandler : MonoBehaviour
{
    [SerializeField] Image _mouthSprite;
    [SerializeField] Sprite[] normal_Mouths;
    [SerializeField] Sprite[] angry_Mouths;
    [SerializeField]
    List<MouthPhonemeSet> phonemeSet = new List<MouthPhonemeSet>();
    [SerializeField] CharacterPart _mouthPart;
    private string ExpressionMouth = "";
    public AudioClip TestClip;
    SplitCharacterController _characterController;
    SplitCharacterController CharacterController
    {
        get
        {
            // Resolved lazily: first the controller singleton, then a scene search, logging an
            // error if neither finds one.
            if (_characterController == null)
            {
                //grab
                _characterController = SplitCharacterController.Instance;
                if (_characterController == null)
                {
                    
                    _characterController = FindObjectOfType<SplitCharacterController>();
                    if (_characterController == null)
                    {
                        Debug.LogError("No split character controller found after searching the darn scene");
                    }
                }
            }
            return _characterController;
        }
    }

    public void AssignMouthSprite()
    {
		// Find with a plain name checks only direct children, so the mouth must be a child named
		// exactly "Mouth".
		if (this.transform.Find ("Mouth") != null) {
			_mouthSprite = this.transform.Find ("Mouth").gameObject.GetComponent<Image> ();
			_mouthPart = _mouthSprite.gameObject.GetComponent<CharacterPart>();
		}
    }

    public void ClearPhonemeSet()
    {
        phonemeSet.Clear();
    }

    public void AddPhoneme(MouthPhonemeSet phonemeToAdd)
    {
        phonemeSet.Add(phonemeToAdd);
    }

    [SerializeField] SplitCharacter charaController;
    public void UpdateMouth(int index)
    {
        ExpressionMouth = charaController.CurrentExpressionSet.GetConfig("Mouth");
        // hasReset remembers a -1 until the next positive index. After 3 then 0, the 0 shows
        // talking sprite 0; after -1 then 0, it shows the expression mouth.
        if(index == -1)
        {
            hasReset = true;
        }
        if (index >= 0)
        {
            if (index == 0)
            {
                if (hasReset)
                {
                    _mouthPart.SetSprite(ExpressionMouth);
                }
                else {
                    SetMouthAccordingToConfig(index);
                }
            }
            else if (index > 0)
            {
                hasReset = false;
                SetMouthAccordingToConfig(index);
            }
        }
        else
        {
			_mouthPart.SetSprite(ExpressionMouth);
        }
	}

	private void SetMouthAccordingToConfig(int index)
	{
		//first, get current set and check talking mode
		Sprite newMouth = null;
		var currentSet = charaController.CurrentExpressionSet;
        // In DEFAULT mode, angriness comes from the expression name containing a line of the
        // controller's default angry list; otherwise only ANGRY mode uses the angry array. If no
        // angry sprite is chosen, the normal array is tried, then the expression mouth.
        if ((currentSet.TalkingMouthMode == TalkingMouthModes.DEFAULT ?
            SplitCharacterController.Instance.IsDefaultAngryMouth(currentSet.ExpressionName) :
			currentSet.TalkingMouthMode == TalkingMouthModes.ANGRY) && angry_Mouths != null) {
			newMouth = angry_Mouths [index];
		}

		if (newMouth == null && normal_Mouths != null) {
			newMouth = normal_Mouths [index];
		}

		if (newMouth != null) {
			_mouthPart.SetSprite (newMouth.name);
		} else {
			_mouthPart.SetSprite (ExpressionMouth);
		}

        
	}

    bool hasReset;
}
