/*
 * Shows a list of dialogue lines one by one, optionally spotlighting a named object in a popup
 * with the main camera blurred. Each StartDialogue call shows the entry at the current index in
 * the town say box, and that line's completion callback advances the index and calls StartDialogue
 * again. Once the index passes the end, it closes any focus popup, turns the blur off, hides the
 * say box and resets the state so the sequence can run again.
 */
using System.Collections.Generic;
using System.Linq;
using System;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using UnityStandardAssets.ImageEffects;
using ObriTro;

public class ShowFocusObjWithDialogue : MonoBehaviour
{
    /// <summary>
    /// Index of the entry to show next; reset to 0 when the sequence ends.
    /// </summary>
    private int dialogIdx = 0;
    /// <summary>
    /// True once a focus popup is open in this run, so later focus entries replace the top popup
    /// instead of opening with blur again.
    /// </summary>
    private bool hasFocusObj;
    [SerializeField]
    public List<FocusDialogue> dialogues;
    // Start is called before the first frame update
    void Start()
    {
        
    }
    public void StartDialogue(){
        TownSayDialogue townSayDialogue= BELRENEXSingletonBase<TownController>.Instance.townSayDialogue;
        if(dialogIdx < dialogues.Count){
            // A null or empty focusObj skips the popup for this line, leaving any earlier popup
            // showing.
            if(!dialogues[dialogIdx].focusObj.IsNullOrEmpty()){
                if(hasFocusObj == false){
                    hasFocusObj =true;
                    BELRENEXSingletonBase<PopupService>.Instance.ShowFocusObjectPopup(dialogues[dialogIdx].focusObj, a=>StartDialogue(),true,true);
                    Camera.main.GetComponent<BlurOptimized>().enabled=true;
                }else{
                    BELRENEXSingletonBase<PopupService>.Instance.CloseTopestPopup(true,true);
                    BELRENEXSingletonBase<PopupService>.Instance.ShowFocusObjectPopup(dialogues[dialogIdx].focusObj,null,false,true);
                }
                
            }
            
            townSayDialogue.SetActive(true);
            townSayDialogue.SetNullCharacter();
            townSayDialogue.TownShowUI();
            townSayDialogue.SetLeaveButton(false,null);
            // The continue indicator shows only when entries remain, e.g. with 3 entries it shows
            // at indices 0 and 1 but not 2.
            townSayDialogue.SetContinueIndicator(dialogIdx < dialogues.Count-1);
            townSayDialogue.SetNextMaskActive(true);
            townSayDialogue.SetPosition(HelperSide.BOTTOM);
            townSayDialogue.Say(BELRENEXSingletonBase<LocalizationService>.Instance.GetLocalizedText(dialogues[dialogIdx].text),true,true,false,true,null, "",()=>{      dialogIdx++;
                            StartDialogue();
                        });
            
        }else{
            if(hasFocusObj == true){
                BELRENEXSingletonBase<PopupService>.Instance.CloseTopestPopup(true,true);
                Camera.main.GetComponent<BlurOptimized>().enabled=false;
            }
            townSayDialogue.TownHideUI();
            townSayDialogue.SetActive(false);
            dialogIdx =0;
            hasFocusObj=false;
        }
        
    }
}

/// <summary>
/// One step of the sequence: the name of an object to spotlight and the key of the text that is
/// localized and spoken.
/// </summary>
[System.Serializable]
public class FocusDialogue{
    public string focusObj;
    public string text;
    public FocusDialogue(){}
    public FocusDialogue(string _focusObj, string _txt){
        focusObj = _focusObj;
        text = _txt;
    }
}
