/*
 * Drives the screen shown when the demo ends. It sets up input and fades the scene in, opens
 * external pages from buttons, and chains confirmation popups. Going back from the thank-you
 * screen offers New Game+. Accepting leads through a slot reminder to creating a New Game+ save
 * and opening the load popup in NewGamePlus mode. Declining falls through to a return-to-main-menu
 * confirmation.
 */
using UnityEngine;
using UnityEngine.Events;
using ObriTro;

public class EndDemoScript : MonoBehaviour
{
	[SerializeField]
	private InputManager inputManager;

	private void Start()
	{
		// Input is set up before the fade-in. Init repeats the same input setup on demand.
		this.inputManager.Init(null, true);
		TransitionHandler.Instance.FadeInScene(false, 0f);
	}

	public void Init()
	{
		this.inputManager.Init(null, true);
	}

	public void SurveyLink()
	{
		// Each link method hands a fixed address to Application.OpenURL, which opens it outside
		// the game.
		Application.OpenURL("https://survey.example/demo-feedback");
	}

	public void PatreonLink()
	{
		Application.OpenURL("https://patreon.example/studio");
	}

	public void KickStarterLink()
	{
		Application.OpenURL("https://crowdfunding.example/projects/studio");
	}

	public void SteamWishlistLink()
	{
		Application.OpenURL("https://store.example/app/game");
	}

	public void FacebookLink()
	{
		Application.OpenURL("https://social.example/studio");
	}

	public void TwitterLink()
	{
		Application.OpenURL("https://microblog.example/studio");
	}

	public void DiscordLink()
	{
		Application.OpenURL("https://chat.example/invite/studio");
	}

	public void MerchStoreLink()
	{
		Application.OpenURL("https://merch.example/studio");
	}

	public void TheLetterLink()
	{
		Application.OpenURL("https://store.example/app/other-game");
	}

	public void OnBack()
	{
		// Confirming loads mainMenuScene, while the empty delegate makes cancelling simply close
		// the popup.
		BELRENEXSingletonBase<PopupService>.Instance.ShowConfirmationPopup(delegate
		{
			BELRENEXSingletonBase<SceneService>.Instance.LoadScene("mainMenuScene", null, null, true, true, 0f, 0f);
		}, delegate
		{
		}, BELRENEXSingletonBase<LocalizationService>.Instance.GetLocalizedText("returnToMainText"), "", "", "");
	}

	public void OnBackFromTYScreen()
	{
		this.ShowReturnToMainMenuOrNGPlus();
	}

	public void ShowReturnToMainMenuOrNGPlus()
	{
		string localizedText = BELRENEXSingletonBase<LocalizationService>.Instance.GetLocalizedText("ngPlus_Popup1");
		// Confirm goes on to the slot reminder. Cancel goes to OnBack, so the player sees a second
		// confirmation before leaving for the main menu.
		BELRENEXSingletonBase<PopupService>.Instance.ShowConfirmationPopup(new UnityAction(this.ShowSelectSlotReminder), new UnityAction(this.OnBack), localizedText, "", "", "");
	}

	public void ShowNewGamePlusPopupReminder()
	{
		// Uses fixed English text instead of localized keys, and it also leads to the slot
		// reminder.
		BELRENEXSingletonBase<PopupService>.Instance.ShowConfirmationPopup(new UnityAction(this.ShowSelectSlotReminder), "The game will now save its New Game+ data on a slot", "This will reset the date to 1/5 and will retain your current progress with the girls", "");
	}

	public void ShowSelectSlotReminder()
	{
		string localizedText = BELRENEXSingletonBase<LocalizationService>.Instance.GetLocalizedText("ngPlus_Popup3");
		BELRENEXSingletonBase<PopupService>.Instance.ShowConfirmationPopup(new UnityAction(this.ShowSaveWindow), localizedText, "", "");
	}

	public void ShowSaveWindow()
	{
		// The New Game+ save data is created before the load popup opens in NewGamePlus mode.
		DataContainerManagerBase<LEDataContainerManager>.Instance.CreateNewGamePlusSave();
		BELRENEXSingletonBase<PopupService>.Instance.ShowLoadGamePopup(SaveLoadType.NewGamePlus);
	}
}
