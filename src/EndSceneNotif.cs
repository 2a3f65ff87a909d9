using UnityEngine;
using UnityEngine.Events;
using Fungus;
using ObriTro;

/// <summary>
/// Base for end-of-scene notifications. The constructor stores speaker, name, text and callback,
/// and DisplayDialogue feeds them to the virtual SayDialog. The base SayDialog takes the default
/// say dialog from VNManager, sets the speaker and localized name, shows it, and starts the text,
/// invoking the callback when Say completes. Subclasses call the base first so saydialogue is
/// assigned before they use it.
/// </summary>
public class EndSceneNotif
{
    /// <summary>
    /// Assigned only inside SayDialog, so it stays null until DisplayDialogue has run.
    /// </summary>
    protected LoveEsquireSayDialogue saydialogue;
    protected Character _speaker = null;
    protected string _characterName = "";
    protected string _sayText = "";
    protected UnityEngine.Events.UnityAction _toCallAfterDialogue = null;

    public EndSceneNotif(Character speaker, string charaName, string sayText, UnityAction callback = null)
    {
        _speaker = speaker;
        _characterName = charaName;
        _sayText = sayText;
        _toCallAfterDialogue = callback;
    }

    public void DisplayDialogue()
    {
        SayDialog(_speaker, _characterName, _sayText, _toCallAfterDialogue);
    }

    protected virtual void SayDialog(Character speaker, string charaName, string sayText, UnityEngine.Events.UnityAction callback = null)
    {
        saydialogue = VNManager.Instance.DefaultSayDialog.GetComponent<LoveEsquireSayDialogue>();
        saydialogue.SetSpeakingCharacter(speaker);
        charaName = BELRENEXSingletonBase<LocalizationService>.Instance.GetXMLLocalizedText(charaName);

        saydialogue.SetCharacterName(charaName, Color.white);
        saydialogue.SetActive(true);
        saydialogue.PublicShowUI();
        saydialogue.Say(sayText, true, true, false, true, null, "",
            () =>
            {
                // The null check lets callers leave the callback out.
                if (callback != null) callback.Invoke();
            }
            );

    }
}
