/*
 * Tutorial phase that speaks SayData lines through a LoveEsquireSayDialogue. NextSay ends the
 * phase when no dialogue is set or currentIndex has reached the list's length. Otherwise it sets
 * the localized speaker name, says the current line and, when that line completes, calls NextSay
 * again. SayData pairs a name used as a localization key with the line's text.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using ObriTro;

[Serializable]
public class TalkPhase : TutorialPhase {
	private List<SayData> sayDatas = new List<SayData>();

	private int currentIndex;
	private SayData currentSayData;
	private LoveEsquireSayDialogue sayDialogue;

	public override void DeInitPhase ()
	{
		base.DeInitPhase ();
	}

	public void NextSay()
	{
		if (sayDialogue == null)
		{
			DeInitPhase ();
			return;
		}

		// An empty list ends the phase at once.
		if (currentIndex >= sayDatas.Count)
		{
			DeInitPhase ();
			return;
		}

		string name = BELRENEXSingletonBase<LocalizationService>.Instance.GetXMLLocalizedText (currentSayData.name);
		
		sayDialogue.SetCharacterName (name, Color.white);
		// The completion callback re-enters NextSay, chaining lines without a loop.
		sayDialogue.Say (currentSayData.dialogue, true, true, false, true, null, "", delegate() {
			NextSay();
		}, 60f);
	}
}

[Serializable]
public class SayData {
	public string name;
	public string dialogue;
}
