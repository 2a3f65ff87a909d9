/*
 * Runs an enum-keyed tutorial in which each TUTORIAL_PHASES value maps to one serialized phase
 * object. RunTutorialPhase stores the chosen value in three places: this manager,
 * LEDataContainerManager and the game player. It then initialises that value's phase. While a
 * phase is active it receives UpdatePhase every frame, and phases move the tutorial on by calling
 * RunTutorialPhase or RunNextPhase themselves. After every scene load the phase saved in the data
 * container is compared with the current one and run if they differ, so stored progress resumes.
 * HasEvent, WillHaveEvent and PlayEvent let other code query and start a phase's visual-novel
 * event.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class TutorialManager : BELRENEXSingletonBase<TutorialManager> {
	/// <summary>
	/// Holds the value CurrentTutorialPhase had just before the most recent RunTutorialPhase call;
	/// only code sets it, so it is hidden from the Inspector.
	/// </summary>
	[HideInInspector]
	public TUTORIAL_PHASES LastTutorialPhase;
	public TUTORIAL_PHASES CurrentTutorialPhase;

	[SerializeField]
	private FirstPhase firstPhase;
	[SerializeField]
	private SecondPhase secondPhase;
	[SerializeField]
	private SecondFirstPhase secondFirstPhase;
	[SerializeField]
	private SecondSecondPhase secondSecondPhase;
	[SerializeField]
	private ThirdPhase thirdPhase;
	[SerializeField]
	private ForthPhase forthPhase;
	[SerializeField]
	private FifthPhase fifthPhase;
	[SerializeField]
	private SixthPhase sixthPhase;
	[SerializeField]
	private SeventhPhase seventhPhase;
	[SerializeField]
	private EighthPhase eigthPhase;
	[SerializeField]
	private NinthPhase ninthPhase;
	[SerializeField]
	private TenthPhase tenthPhase;
	[SerializeField]
	private EleventhPhase eleventhPhase;
	[SerializeField]
	private TwelfthPhase twelfthPhase;
	[SerializeField]
	private ThirteenthPhase thirteenthPhase;
	[SerializeField]
	private ForteenthPhase forteenthPhase;
	[SerializeField]
	private FifteenthPhase fifteenthPhase;
	[SerializeField]
	private SixteenthPhase sixteenthPhase;
	[SerializeField]
	private SeventeenthPhase seventeenthPhase;
	[SerializeField]
	private EighteenthPhase eighteenthPhase;
	[SerializeField]
	private NinteenthPhase ninteenthPhase;
	[SerializeField]
	private TwentythPhase twentythPhase;
	[SerializeField]
	private TwentyFirstPhase twentyFirstPhase;
	[SerializeField]
	private TwentyFirstHalfPhase twentyFirstHalfPhase;
	[SerializeField]
	private TwentySecondPhase twentySecondPhase;
	[SerializeField]
	private TwentyThirdPhase twentyThirdPhase;
	[SerializeField]
	private TwentyForthPhase twentyForthPhase;
	[SerializeField]
	private TwentyFifthPhase twentyFifthPhase;
	[SerializeField]
	private TwentySixthPhase twentySixthPhase;
	[SerializeField]
	private TwentySeventhPhase twentySeventhPhase;
	[SerializeField]
	private TwentyEightPhase twentyEightPhase;
	//Skip Tutorial
	[SerializeField]
	private SkipOutOfTavernPhase skip01;
	[SerializeField]
	private SkipShowSkipDialoge skip02;
	[SerializeField]
	private SkipTimeTimePhase skip03;
	[SerializeField]
	private SkipBackToTavernPhase skip04;
	[SerializeField]
	private SkipTavernScene skip05;
	//End Skip Tutorial
	[SerializeField]
	private GiftMoveToFarm gift01;
	[SerializeField]
	private GiftPlayFarmScene gift02;
	[SerializeField]
	private GiftClickBessy gift03;
	[SerializeField]
	private GiftBessyFeedback gift03_5;
	[SerializeField]
	private GiftFeedbackDisplay gift04;
	[SerializeField]
	private GiftHighlightAmy gift05;
	[SerializeField]
	private GiftHighlightGiftButton gift06;
	[SerializeField]
	private GiftSelectMilkButton gift07;
	[SerializeField]
	private GiftAfterGiftScene gift08;
	[SerializeField]
	private GiftAfterAmyBanter gift09;
	[SerializeField]
	private Day2StartScene day2StartScene;
	//End Gift Tutorial
	[SerializeField]
	private NGPlusNarrate ngPlusTutorial;

	/// <summary>
	/// The phase object resolved for CurrentTutorialPhase. It is null after running ZERO or any
	/// value GetActivePhase does not map, which stops per-frame updates and makes the event queries
	/// return false.
	/// </summary>
	[HideInInspector]
	public TutorialPhase ActivePhase;

	public bool IsTutorial {
		get {
			// Counts any nonzero phase whose underlying value is at most 47, so a phase declared
			// above 47 reads as outside the tutorial; for example, value 12 gives true, while 0
			// and 50 give false.
			return ((int) CurrentTutorialPhase <= 47 && (int) CurrentTutorialPhase != 0);
		}
	}

	void Start() {
	}

	void Update() {
		// With no active phase the manager idles; otherwise each frame is delegated to the phase's
		// own UpdatePhase.
		if(ActivePhase != null) {
			ActivePhase.UpdatePhase();
		}
	}

	protected override void OnEnable() {
		// Registered on enable so a restored save can resume its phase when a scene finishes
		// loading; the singleton Instance is assigned here directly instead of through
		// base.OnEnable.
		SceneService.Instance.OnSceneLoaded += new SceneService.OnSceneLoadedHandler(Instance_OnSceneLoaded);
		TutorialManager.Instance = this;
	}

	private void OnDisable() {
		// A fresh delegate built from the same method removes the earlier subscription, because
		// delegate equality compares target and method.
		SceneService.Instance.OnSceneLoaded -= new SceneService.OnSceneLoadedHandler(Instance_OnSceneLoaded);
	}

	void Instance_OnSceneLoaded(Scene scene) {
		// RunTutorialPhase writes the same value to the data container, so an ordinary scene
		// change mid-tutorial finds both values equal and does not restart the current phase.
		if(CurrentTutorialPhase != LEDataContainerManager.Instance.currentTutorialPhase) {
			RunTutorialPhase(LEDataContainerManager.Instance.currentTutorialPhase);
		}
	}

	/// <summary>
	/// Bookkeeping is updated before InitPhase, so code inside InitPhase that reads
	/// CurrentTutorialPhase, such as RunNextPhase, sees this phase's value. The game player
	/// receives the enum's underlying integer.
	/// </summary>
	public void RunTutorialPhase(TUTORIAL_PHASES phase) {
		LastTutorialPhase = CurrentTutorialPhase;
		CurrentTutorialPhase = phase;
		LEDataContainerManager.Instance.currentTutorialPhase = phase;
		ActivePhase = GetActivePhase(phase);
		if(ActivePhase != null) {
			ActivePhase.InitPhase();
		}
		GameUtility.GetGamePlayer().TutorialPhase = (int) phase;
	}

	/// <summary>
	/// Maps an enum value to its serialized phase object by member, not by field order; ZERO and
	/// any unlisted value yield null.
	/// </summary>
	public TutorialPhase GetActivePhase(TUTORIAL_PHASES phase) {
		switch(phase) {
			case TUTORIAL_PHASES.ZERO:
				return null;
			case TUTORIAL_PHASES.FIRST:
				return firstPhase;
			case TUTORIAL_PHASES.SECOND:
				return secondPhase;
			case TUTORIAL_PHASES.SECONDFIRST:
				return secondFirstPhase;
			case TUTORIAL_PHASES.SECONDSECOND:
				return secondSecondPhase;
			case TUTORIAL_PHASES.THRID:
				return thirdPhase;
			case TUTORIAL_PHASES.FORTH:
				return forthPhase;
			case TUTORIAL_PHASES.FIFTH:
				return fifthPhase;
			case TUTORIAL_PHASES.SIXTH:
				return sixthPhase;
			case TUTORIAL_PHASES.SEVENTH:
				return seventhPhase;
			case TUTORIAL_PHASES.EIGHTH:
				return eigthPhase;
			case TUTORIAL_PHASES.NINTH:
				return ninthPhase;
			case TUTORIAL_PHASES.TENTH:
				return tenthPhase;
			case TUTORIAL_PHASES.ELEVENTH:
				return eleventhPhase;
			case TUTORIAL_PHASES.TWELFTH:
				return twelfthPhase;
			case TUTORIAL_PHASES.THIRTEENTH:
				return thirteenthPhase;
			case TUTORIAL_PHASES.FORTEENTH:
				return forteenthPhase;
			case TUTORIAL_PHASES.FIFTEENTH:
				return fifteenthPhase;
			case TUTORIAL_PHASES.SIXTEENTH:
				return sixteenthPhase;
			case TUTORIAL_PHASES.SEVENTEENTH:
				return seventeenthPhase;
			case TUTORIAL_PHASES.EIGHTEENTH:
				return eighteenthPhase;
			case TUTORIAL_PHASES.NINTEENTH:
				return ninteenthPhase;
			case TUTORIAL_PHASES.TWENTYTH:
				return twentythPhase;
			case TUTORIAL_PHASES.TWENTYFIRST:
				return twentyFirstPhase;
			case TUTORIAL_PHASES.TWENTYFIRSTHALF:
				return twentyFirstHalfPhase;
			case TUTORIAL_PHASES.TWENTYSECOND:
				return twentySecondPhase;
			case TUTORIAL_PHASES.TWENTYTHIRD:
				return twentyThirdPhase;
			case TUTORIAL_PHASES.TWENTYFORTH:
				return twentyForthPhase;
			case TUTORIAL_PHASES.TWENTYFIFTH:
				return twentyFifthPhase;
			case TUTORIAL_PHASES.TWENTYSIXTH:
				return twentySixthPhase;
			case TUTORIAL_PHASES.TWENTYSEVENTH:
				return twentySeventhPhase;
			case TUTORIAL_PHASES.TWENTYEIGHT:
				return twentyEightPhase;
			case TUTORIAL_PHASES.SKIP_OUT_OF_TAVERN:
				return skip01;
			case TUTORIAL_PHASES.SKIP_SHOW_SKIP_DIALOG:
				return skip02;
			case TUTORIAL_PHASES.SKIP_SKIP_TIME:
				return skip03;
			case TUTORIAL_PHASES.SKIP_BACK_TO_TAVERN:
				return skip04;
			case TUTORIAL_PHASES.SKIP_TAVERN_SCENE:
				return skip05;
			case TUTORIAL_PHASES.GIFT_GO_TO_FARM:
				return gift01;
			case TUTORIAL_PHASES.GIFT_FARM_VN_SCENE:
				return gift02;
			case TUTORIAL_PHASES.GIFT_CLICK_BESSY:
				return gift03;
			case TUTORIAL_PHASES.GIFT_NARRATE_FEEDBACK:
				return gift04;
			case TUTORIAL_PHASES.GIFT_HIGHLIGHT_AMY:
				return gift05;
			case TUTORIAL_PHASES.GIFT_SELECT_GIFT_BUTTON:
				return gift06;
			case TUTORIAL_PHASES.GIFT_SELECT_MILK_GIFT:
				return gift07;
			case TUTORIAL_PHASES.GIFT_RECIEVE_GIFT_VN_SCENE:
				return gift08;
			// GIFT_BESSY_FEEDBACK resolves to gift03_5, the field declared between gift03 and
			// gift04.
			case TUTORIAL_PHASES.GIFT_BESSY_FEEDBACK:
				return gift03_5;
			case TUTORIAL_PHASES.GIFT_END_SCENE_BANTER:
				return gift09;
			case TUTORIAL_PHASES.DAY_2_START_SCENE:
				return day2StartScene;
			case TUTORIAL_PHASES.NG_PLUS_TUTORIAL:
				return ngPlusTutorial;
			default:
				return null;
		}
	}

	public void RunNextPhase() {
		LastTutorialPhase = CurrentTutorialPhase;
		// Relies on enum declaration order: the next phase is the member whose underlying value is
		// one higher, e.g. a current value of 9 runs value 10, whatever its name.
		int nextPhase = (int) CurrentTutorialPhase + 1;
		RunTutorialPhase((TUTORIAL_PHASES) nextPhase);
	}

	public bool HasEvent() {
		if(ActivePhase == null) { return false; }
		if(ActivePhase.AssignedPhase == TUTORIAL_PHASES.ZERO) { return false; }
		// IsSubclassOf is strict, so only types derived from VNPhase count, not an instance whose
		// type is exactly VNPhase.
		return ActivePhase.GetType().IsSubclassOf(typeof(VNPhase));
	}

	public bool WillHaveEvent() {
		if(ActivePhase == null) { return false; }
		if(ActivePhase.AssignedPhase == TUTORIAL_PHASES.ZERO) { return false; }
		// Only a LocationPhase subclass heading to the map can lead into an event; in that case
		// the answer depends on the phase one enum value ahead.
		if(ActivePhase.GetType().IsSubclassOf(typeof(LocationPhase)) && (ActivePhase as HelperPhase).ToMap) {
			int nextPhase = (int) CurrentTutorialPhase + 1;
			return GetActivePhase((TUTORIAL_PHASES) nextPhase).GetType().IsSubclassOf(typeof(VNPhase));
		}
		else {
			return false;
		}
	}

	public void PlayEvent() {
		// With no active phase, or a non-VN one, this does nothing.
		VNPhase phase = ActivePhase as VNPhase;
		if(phase != null) {
			phase.playEvent();
		}
	}
}
