/*
 * Command that adds a heroine to the static GirlsToPrompt queue for a birthday-unlock prompt and
 * then continues. It skips NOTGIRL and any girl already queued. GenerateUnlockBirthdayString
 * builds the prompt by taking the localized template under unlockBirthdayText and replacing {$G}
 * with the girl's localized name.
 */
using Fungus;
using System;
using System.Collections.Generic;
using ObriTro;

[BELRENEXExtensionParseCall("unlockBirthday", typeof(UnlockBirthdayVariables))]
[CommandInfo("Love Esquire", "Unlock Birthday", "Unlocks birthday of Girl in Calendar")]
public class UnlockBirthdayCommand : Command 
{
    public const string UNLOCK_TEXT = "unlockBirthdayText";

    /// <summary>
    /// The queue is static, so it is shared by all instances and entries stay until removed; the
    /// Contains check keeps each girl in it at most once.
    /// </summary>
    public static Queue<Girls> GirlsToPrompt = new Queue<Girls>();
    public Girls grillTarget = Girls.NOTGIRL;

    public override void OnEnter()
    {
        if (grillTarget != Girls.NOTGIRL && !GirlsToPrompt.Contains(grillTarget))
        {
            GirlsToPrompt.Enqueue(grillTarget);
        }
        Continue();
    }

    public static string GenerateUnlockBirthdayString(Girls target)
	{
        string getTxt = "";
        // NOTGIRL returns an empty string without touching localization.
        if (target != Girls.NOTGIRL)
        {
            string unlockBirtdayText = BELRENEXSingletonBase<LocalizationService>.Instance.GetLocalizedText(UNLOCK_TEXT);
            string character = "";
            // Localization keys: FARMER to Amelie, PRINCESS to Beatrice, NURSE to Giselle,
            // HANDMAIDEN to Kamala, WARRIOR to Vel. Any other value leaves the name empty.
            switch (target)
            {
	            case Girls.FARMER:
	                character = BELRENEXSingletonBase<LocalizationService>.Instance.GetLocalizedText("Amelie");
	                break;
	            case Girls.PRINCESS:
	                character = BELRENEXSingletonBase<LocalizationService>.Instance.GetLocalizedText("Beatrice");
	                break;
	            case Girls.NURSE:
	                character = BELRENEXSingletonBase<LocalizationService>.Instance.GetLocalizedText("Giselle");
	                break;
	            case Girls.HANDMAIDEN:
	                character = BELRENEXSingletonBase<LocalizationService>.Instance.GetLocalizedText("Kamala");
	                break;
	            case Girls.WARRIOR:
	                character = BELRENEXSingletonBase<LocalizationService>.Instance.GetLocalizedText("Vel");
	                break;
            }
            
            getTxt = unlockBirtdayText.Replace("{$G}", character);
        }

        return getTxt;
    }

    public override void SetConfig(CommandVariableBase config)
    {
        SetConfig(config as UnlockBirthdayVariables);
    }

    public void SetConfig(UnlockBirthdayVariables cofing)
    {
        //grabs fungus type
        grillTarget = cofing.GrillTarget;
    }
}
