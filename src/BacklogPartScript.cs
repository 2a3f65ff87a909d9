/*
 * Fills one backlog row from a BacklogData entry and replays its voice line. SetBacklogData must
 * run first, because it stores the owning BacklogUIScript and the audio key that PlayAudio reads.
 * Playback searches several asset bundles for the clip. It then swaps the single wave animation
 * tracked on BacklogUIScript, so only the row being played animates.
 */
using UnityEngine;
using UnityEngine.UI;

public class BacklogPartScript : MonoBehaviour
{
	public Image audioImg;
	public Text backlogText;
	public Button playSoundButton;
	public string assignedAudio;

	BacklogUIScript uiScript;

	public void SetBacklogData(BacklogData toAssign, BacklogUIScript script)
	{
		uiScript = script;

		//convert fungus text{} to rich text tags
		string convertedText = toAssign.StoryText;
		// Braces become angle brackets, so "{b}Hi{/b}" turns into "<b>Hi</b>" for the Text
		// component's rich text.
		convertedText = convertedText.Replace('{', '<');
		convertedText = convertedText.Replace('}', '>');

		if (!string.IsNullOrEmpty(toAssign.StoryAudio))
		{
			assignedAudio = toAssign.StoryAudio;
		}
		else
		{
			//hide
			audioImg.transform.parent.gameObject.SetActive(false);
		}

		//if the name is empty or only spaces, do not show empty space
		if (toAssign.NameText.Replace(" ", "").Length != 0)
		{
			// A name counts only if it has a non-space character. "Ann" gives "Ann: <b>Hi</b>",
			// while "  " goes to the else branch, which also hides the audio control even when
			// audio exists.
			GetComponent<HorizontalLayoutGroup>().padding.left = 90;
			LayoutRebuilder.MarkLayoutForRebuild(GetComponent<RectTransform>());

			backlogText.text = toAssign.NameText + ": " + convertedText;
		}
		else
		{
			//hide
			audioImg.transform.parent.gameObject.SetActive(false);

			backlogText.text = convertedText;
		}

		if (GameData.isBuildType(BUILD_TYPE_ENUM.DEBUG) && !string.IsNullOrEmpty(assignedAudio))  //debug friendly
		{
			backlogText.text += "\n" + assignedAudio;
		}
	}

	public AudioClip LoadVO(string bundle, string voName)
	{
		return AssetService.Instance.GetRegularAsset<AudioClip>(bundle, voName);
	}

	public void PlayAudio()
	{
		if (GameData.isBuildType(BUILD_TYPE_ENUM.DEBUG))  //debug friendly
		{
			GUIUtility.systemCopyBuffer = assignedAudio;
		}

		// Bundles are tried in this order: the scene bundle, the lowercased "va/" bundle derived
		// from the audio key, voice assets, then sound assets. The first non-null clip wins, and
		// if all of them fail nothing plays.
		AudioClip loadedClip = LoadVO(VNDataManager.Instance.GetSceneBundle(), assignedAudio);

		string charVABundle = "va/" + AssetBundleConstants.GetVABundleName(assignedAudio).ToLower();
		if (loadedClip == null)
			loadedClip = LoadVO(charVABundle, assignedAudio);

		if (loadedClip == null)
			loadedClip = LoadVO(AssetBundleConstants.VOICE_ASSETS, assignedAudio);

		if (loadedClip == null)
			loadedClip = LoadVO(AssetBundleConstants.SOUND_ASSETS, assignedAudio);

		if (loadedClip != null) //has audio
		{
			if (uiScript.currentWaveAnim)  //stop prev audio if there is
			{
				uiScript.currentWaveAnim.enabled = false;
			}

			//start this wave animation
			uiScript.currentWaveAnim =
			audioImg.GetComponent<FrameByFrameAnimation>();

			uiScript.currentWaveAnim.enabled = true;

			SoundService.Instance.StopVoice();
			// The previous voice is stopped first. The completion callback disables whichever
			// animation is current on uiScript at the moment it fires.
			SoundService.Instance.PlayVoice(loadedClip, (args) => { uiScript.currentWaveAnim.enabled = false; });
		}
	}
}
