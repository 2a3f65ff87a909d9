/*
 * Plays a campaign character's sprite through an Animator driven by integer states, and spawns and
 * tracks particles and effect prefabs around it. It also plays hit flashes, jumps, fades and
 * sounds. The animator's "CurrentState" is copied into m_CurrentState every frame, and ChangeState
 * requests a new state through "NextState". OnAnimationStart, OnAnimationEnd and OnEffect relay
 * animator progress to listeners as UnityEvents. Looping particles are kept in two name-keyed
 * dictionaries, one for particles requested from animation and one for the rest, so they can be
 * removed later; one-shot particles clean themselves up.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine.Events;

public class CampaignCharacterUIController : MonoBehaviour {
    [SerializeField]
    public CampaignCharacterController characterController;
    [SerializeField]
    private CanvasGroup canvasGroup;
    public Image characterSpriteImage;
    public Animator animatorPlayer;
    public GameObject buffParticleSystem;
    public bool isLookingRight;
    public Color bloodColor;
    /// <summary>
    /// Exposed read-only through AnimationSpriteLoaders.
    /// </summary>
    public List<AnimationSpriteLoader> animationSpriteLoader;
    public MobVoiceGroup voiceData;

    [SerializeField]
    protected Transform speechBubbleReference = null;

    [SerializeField]
    private Transform hpBarPosition;
    [SerializeField]
    private List<Transform> particlePoints = new List<Transform>();
    [SerializeField]
    private Sprite[] JumpSprites;
    [SerializeField]
    private Image shadow;

    /// <summary>
    /// Consulted only by HasAnimationState.
    /// </summary>
    public List<CampaignSpriteStates> availableAnimationsStates = new List<CampaignSpriteStates>();

    // CurrentState
    private CampaignSpriteStates m_CurrentState = CampaignSpriteStates.IDLE;

    /// <summary>
    /// The running blink coroutine, kept so a new blink can stop it.
    /// </summary>
    private IEnumerator blinkingSpriteTask = null;

    // Particles
    private Dictionary<string, GameObject> particleObjects = new Dictionary<string, GameObject>();
    private Dictionary<string, GameObject> animationParticleObjects = new Dictionary<string, GameObject>();

    // Events
    [HideInInspector]
    public UnityEvent OnAttackEvent = new UnityEvent();
    [HideInInspector]
    public UnityEvent OnEffectEvent = new UnityEvent();
    public UnityIntEvent OnAnimationStartEvent = new UnityIntEvent();
    public UnityIntEvent OnAnimationEndEvent = new UnityIntEvent();


    // Use this for initialization
    void Start () {
        animatorPlayer = GetComponent<Animator>();
        ChangeState(CampaignSpriteStates.IDLE);

    }

    // Update is called once per frame
    void Update() {

        // The animator owns the real state; this cached copy is what ChangeState and
        // JumpToPositionTask compare against.
        m_CurrentState = (CampaignSpriteStates)animatorPlayer.GetInteger("CurrentState");
    }

    public bool HasAnimationState(CampaignSpriteStates state) {
        if (availableAnimationsStates.Contains(state)) {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Changes the state.
    /// </summary>
    /// <param name="newState">New state.</param>
    public void ChangeState(CampaignSpriteStates newState, bool forceReset = false) {
        // Animation-driven looping particles belong to the outgoing state, so they are destroyed
        // first; other particles survive state changes.
        RemoveAllParticles(true);

        if (m_CurrentState != newState) {
            // A "Reset" trigger is sent when leaving any non-IDLE state, and also when forceReset
            // is set, even if the state is unchanged. Leaving IDLE only sets "NextState".
            if (m_CurrentState != CampaignSpriteStates.IDLE) {
                animatorPlayer.SetTrigger("Reset");
            }
        }
        
        if (m_CurrentState != CampaignSpriteStates.IDLE) {
            if (forceReset) {
                animatorPlayer.SetTrigger("Reset"); 
            }
        }
        
        animatorPlayer.SetInteger("NextState", (int)newState);

        
    }

    /// <summary>
    /// Fades the sprite.
    /// </summary>
    public void FadeSprite() {
        // Looks up the CanvasGroup on this object rather than using the serialized canvasGroup
        // field.
        CanvasGroup canvasGroup = GetComponent<CanvasGroup>();

        StartCoroutine(FadingSprite(canvasGroup));
    }

    private IEnumerator FadingSprite(CanvasGroup canvasGroup) {
        while (canvasGroup.alpha > 0f) {
            // Drops alpha at 2.25 per second, so a fully opaque sprite fades out in about 0.44 s.
            // The loop can end slightly below zero, which CanvasGroup clamps.
            canvasGroup.alpha -= Time.deltaTime * 2.25f;
            yield return null;
        }
    }

    /// <summary>
    /// Spawns the animation particle.
    /// </summary>
    /// <param name="stringParam">String parameter.</param>
    public void SpawnAnimationParticle(string stringParam) {
        if (string.IsNullOrEmpty(stringParam)) {
            return;
        }

        // Expects "name" or "name,index", e.g. "fxDust,2" spawns fxDust on particle point 2. With
        // no index the value stays -1 and the particle follows this transform. An unparsable index
        // becomes 0, because int.TryParse writes 0 on failure.
        string[] parameters = stringParam.Split(',');

        string particleName = "";
        int parentIndex = -1;

        if (parameters.Length >= 1) {
            particleName = parameters[0];
        }

        if (parameters.Length >= 2) {
            int.TryParse(parameters[1], out parentIndex);
        }

        Debug.Log("Spawning particle:" + stringParam + " name: " + particleName + " parentIndex: " + parentIndex);
        SpawnParticle(particleName, parentIndex, true);
    }


    /// <summary>
    /// Spawns the particle.
    /// </summary>
    /// <param name="particleName">Particle name.</param>
    public void SpawnParticle(string particleName, int particlePointIndex = -1, bool fromAnimation = false) {
        GameObject obj = BELRENEXSingletonBase<AssetService>.Instance.GetRegularAsset<GameObject>(AssetBundleConstants.CAMPAIGN_PREFABS, particleName, true);

        if (obj != null) {
            ParticleSystem particleSystem = obj.GetComponent<ParticleSystem>();

            if (particleSystem != null) {
                // A looping particle is skipped if its name is already tracked. An animation
                // request checks the animation dictionary first and then the regular one, while
                // other requests check only the regular one.
                if (particleSystem.main.loop) {
                    if (fromAnimation && animationParticleObjects.ContainsKey(particleName)) {
                        return;
                    } else if(particleObjects.ContainsKey(particleName)) {
                        return;
                    }
                } 

                Transform parentPoint = null;
                if (particlePointIndex >= 0 && particlePointIndex < particlePoints.Count) {
                    parentPoint = particlePoints[particlePointIndex];
                }

                GameObject particleObject = GameObject.Instantiate(obj);

                // Set the required follow transform.
                FollowTransform followTransform = particleObject.gameObject.AddComponent<FollowTransform>();

                if (parentPoint != null) {
                    followTransform.Init(parentPoint);

                } else {
                    followTransform.Init(transform);
                }

                ParticleSystem particleSystemAdded = particleObject.GetComponent<ParticleSystem>();
                if (particleSystemAdded != null) {
                    if (particleSystemAdded.main.loop) {
                        // Keep track of looping particles so they can be removed later
                        if (fromAnimation) {
                            animationParticleObjects.Add(particleName, particleObject);
                        } else {
                            particleObjects.Add(particleName, particleObject);
                        }
                        

                    } else {
                        // Attach particle destroy.
                        particleSystemAdded.gameObject.AddComponent<ParticleDestroy>();
                    }
                }
            }
        }
    }

    public void SpawnEffectAnimation(string effectName) {
        GameObject obj = BELRENEXSingletonBase<AssetService>.Instance.GetRegularAsset<GameObject>(AssetBundleConstants.CAMPAIGN_PREFABS, effectName, true);
        Debug.Log("SpawnEffectAnimation " + effectName);

        if ( obj == null ) {
            return;
        }

        // Only the names "Shield" and "SquireStand" are instantiated, as children of this object,
        // and given the character controller. Any other name loads the asset and spawns nothing.
        if ( effectName == "Shield" ) {
            GameObject shieldAnim = GameObject.Instantiate(obj, transform);

            ShieldAnimationController script = shieldAnim.GetComponent<ShieldAnimationController>();
            script.Init( characterController );
        } else if  ( effectName == "SquireStand" ) {
            Debug.Log("spawning " + effectName);
            GameObject shieldAnim = GameObject.Instantiate(obj, transform);

            SquireStandAnimationController script = shieldAnim.GetComponent<SquireStandAnimationController>();
            script.Init( characterController );
        }

    }

    /// <summary>
    /// Removes the particle.
    /// </summary>
    /// <param name="particleName">Particle name.</param>
    public void RemoveParticle(string particleName, bool fromAnimation = false) {

        Debug.Log("Removing " + particleName);
        // If an animation request finds no entry in the animation dictionary, it falls through to
        // the regular dictionary and removes that entry instead.
        if (fromAnimation && animationParticleObjects.ContainsKey(particleName)) {
            GameObject particleObject = animationParticleObjects[particleName];
            animationParticleObjects.Remove(particleName);
            Destroy(particleObject);

        } else if (particleObjects.ContainsKey(particleName)) {
            GameObject particleObject = particleObjects[particleName];
            particleObjects.Remove(particleName);
            Destroy(particleObject);
        }
        
    }

    /// <summary>
    /// Removes all particles.
    /// </summary>
    public void RemoveAllParticles(bool fromAnimation = false) {
        Dictionary<string, GameObject> particleDic;
        if (fromAnimation) {
            particleDic = animationParticleObjects;
        } else {
            particleDic = particleObjects;
        }

        // Entries are copied first because removing keys while enumerating a Dictionary throws
        // InvalidOperationException.
        List<KeyValuePair<string, GameObject>> toBeRemovedList = new List<KeyValuePair<string, GameObject>>();

        foreach (KeyValuePair<string, GameObject> pair in particleDic) {
            toBeRemovedList.Add(pair);
        }

        foreach (KeyValuePair<string, GameObject> pair in toBeRemovedList) {
            GameObject particleObject = particleDic[pair.Key];
            particleDic.Remove(pair.Key);
            Destroy(particleObject);
        }
    }

    /// <summary>
    /// Blinks the sprite.
    /// </summary>
    /// <param name="blinkColor">Blink color.</param>
    /// <param name="speed">Speed.</param>
    /// <param name="blinkCount">Blink count.</param>
    public void BlinkSprite(Color blinkColor, float speed = 5.0f, int blinkCount = 1) {

        if (blinkingSpriteTask != null) {
            // Resets the tint to white so an interrupted blink does not leave the sprite coloured.
            StopCoroutine(blinkingSpriteTask);
            characterSpriteImage.color = Color.white;
        }

        blinkingSpriteTask = BlinkingSprite(blinkColor, speed, blinkCount);
        StartCoroutine(blinkingSpriteTask);
    }

    /// <summary>
    /// Blinkings the sprite.
    /// </summary>
    /// <returns>The sprite.</returns>
    /// <param name="blinkColor">Blink color.</param>
    /// <param name="speed">Speed.</param>
    /// <param name="blinkCount">Blink count.</param>
    private IEnumerator BlinkingSprite(Color blinkColor, float speed, int blinkCount) {

        if (blinkCount <= 0) {
            yield break;
        }

        int currentCount = 0;
        float currentTime = 0.0f;

        while (currentCount < blinkCount) {
            currentTime = 0.0f;

            // Go from 0 to blink color
            while (currentTime < 1.0f) {
                // Each half of a blink lasts about 1/speed seconds: at speed 5, white to
                // blinkColor takes 0.2 s and the return another 0.2 s. Color.Lerp clamps t above
                // 1, so each half ends exactly on its target colour.
                currentTime += Time.deltaTime * speed;
                characterSpriteImage.color = Color.Lerp (Color.white, blinkColor, currentTime);
                yield return null;
            }

            // Go from blink color to 0
            currentTime = 0.0f;
            while (currentTime < 1.0f) {
                currentTime += Time.deltaTime * speed;
                characterSpriteImage.color = Color.Lerp (blinkColor, Color.white, currentTime);
                yield return null;
            }

            currentCount += 1;
		}

		yield return null;
	}

	/// <summary>
	/// Spawns the hit particle.
	/// </summary>
	/// <param name="type">Type.</param>
	public void SpawnHitParticle(HitType type) {

		Vector3 position = characterSpriteImage.rectTransform.position;
		Vector3 scale = transform.localScale;

		if (isLookingRight == true) {
			// Flips impact effects horizontally for characters facing right.
			scale.x *= -1;
		}

        string elementType = "";

        Debug.Log("Hit type: " + type);
		switch (type) {
			case HitType.Slash:
				elementType = "Slash";
				break;
			case HitType.Bite:
				elementType = "Bite";
				break;
			case HitType.LightPound:
				elementType = "LightPunch";
				break;
			case HitType.HeavyPound:
				elementType = "HeavyPunch";
				break;
			default:
				elementType = "None";
				break;
		}

		// HitType values without a mapped prefab skip this impact, but the blood and spark below
		// are spawned for every hit.
		if (elementType != "None") {
			GameObject impactParticlePrefab = BELRENEXSingletonBase<AssetService>.Instance.GetRegularAsset<GameObject>(AssetBundleConstants.CAMPAIGN_PREFABS, elementType, true);

            if (impactParticlePrefab != null) {
                GameObject impactParticle = GameObject.Instantiate (impactParticlePrefab);
                impactParticle.transform.position = position;
                impactParticle.transform.localScale = scale;
            } 
		}

            GameObject bloodImpactPrefab = BELRENEXSingletonBase<AssetService>.Instance.GetRegularAsset<GameObject>(AssetBundleConstants.CAMPAIGN_PREFABS, "Blood", true);
            if (bloodImpactPrefab != null) {
                GameObject impact = GameObject.Instantiate(bloodImpactPrefab);
                impact.transform.position = position;
                impact.transform.localScale = scale;
                // Requires the Blood prefab to carry a ParticleColorer; it is tinted with this
                // character's bloodColor.
                impact.GetComponent<ParticleColorer>().Init(bloodColor);
            }

        // Spawn transient impact
        GameObject impactParticlePrefab1 = BELRENEXSingletonBase<AssetService>.Instance.GetRegularAsset<GameObject>(AssetBundleConstants.CAMPAIGN_PREFABS, "Spark", true);

        if (impactParticlePrefab1 != null) {
            GameObject impactParticle = GameObject.Instantiate (impactParticlePrefab1);
            impactParticle.transform.position = position;
            impactParticle.transform.localScale = scale;
        } 
    }

	/// <summary>
	/// Jumps in.
	/// </summary>
	public void JumpIn() {
		// Both jumps use a height modifier of 100, which JumpToPositionTask does not read; only
		// the anchored target position affects the motion.
		JumpToPosition (new Vector2(520.0f, 0.0f), 100.0f);
	}

	public void JumpBack() {
		JumpToPosition (new Vector2(0.0f, 0.0f), 100.0f);
	}

	public void JumpToPosition(Vector2 position, float jumpHeightModifier = 1.0f) {
		StartCoroutine(JumpToPositionTask(position, jumpHeightModifier));
	}

	private IEnumerator JumpToPositionTask(Vector2 targetPosition, float jumpHeightModifier) {

		// Moves the character controller's RectTransform, not this object's.
		RectTransform rect = characterController.GetComponent<RectTransform> ();

		Vector2 oldPos = rect.anchoredPosition;

		Vector2 newPos = new Vector2 ();
		bool isActive = false;

		ChangeState (CampaignSpriteStates.JUMP);

		// Waits for Update to report that the animator has actually entered JUMP, since
		// ChangeState only requests it.
		while (isActive == false) {
			if (m_CurrentState == CampaignSpriteStates.JUMP) {
				isActive = true;
			}
			yield return new WaitForEndOfFrame ();
		}

		while (animatorPlayer.GetCurrentAnimatorStateInfo (0).IsName ("JUMP (State 16)")) {
			// Horizontal and vertical progress follow the animation's normalized time, so the move
			// lasts exactly as long as the clip.
			newPos = Vector2.Lerp (oldPos, targetPosition, animatorPlayer.GetCurrentAnimatorStateInfo (0).normalizedTime);
			rect.anchoredPosition = newPos;
			yield return new WaitForEndOfFrame ();
		}
		// Snaps to the exact target, since the last interpolated frame may fall short of
		// normalized time 1.
		newPos = Vector2.Lerp (oldPos, targetPosition, 1.0f);
		rect.anchoredPosition = newPos;
	}
		
	public Transform HPBarPosition {
		get { return hpBarPosition; }
	}

	public List<AnimationSpriteLoader> AnimationSpriteLoaders {
		get { return animationSpriteLoader; }
	}

    public CanvasGroup CanvasGroup {
        get { return canvasGroup; }
    }

    public void PlaySFX(string sfx) {
        AudioSource audio = BELRENEXSingletonBase<SoundService>.Instance.PlaySFX(sfx);

        StatusEffectObject hasFerocity = characterController.CharacterData.CharacterActiveStatusEffects.FindStatusEffectObject(StatusEffect.Ferocity);
        if (hasFerocity!= null && audio != null && characterController.CharacterData.IsAlive) {
            // Ferocity lowers pitch by 0.1 per stack beyond the first: 1 stack keeps 1.0, and 3
            // stacks give 0.8. Dead characters keep normal pitch.
            audio.pitch = 1f - (0.1f * (hasFerocity.stacks - 1));
        }
    }

    public void PlayVoice(string key) {
        if (voiceData == null) {
            Debug.Log("No VoiceData");

            return;
        } else {
            Debug.Log("Has VoiceData");
        }
        
        VoiceKey vkey = voiceData.voiceKeys.Find(x => x.key == key);
        if (vkey != null) {
            if (vkey.fileNames.Count > 0) {
                // Only the first file listed for the key is ever played.
                string fileName = vkey.fileNames[0];
                Debug.Log("Has Voice file: " + fileName);
                BELRENEXSingletonBase<SoundService>.Instance.PlayVoice(AssetBundleConstants.SOUND_ASSETS, fileName, null, false);
            }
        }
    }

    public void OnEffect() {
        if (OnEffectEvent != null) {
            OnEffectEvent.Invoke();
        }
    }

    public void OnAnimationStart() {
        if (OnAnimationStartEvent != null) {
            // Reports the animator's "CurrentState" integer, which listeners compare with
            // CampaignSpriteStates values.
            OnAnimationStartEvent.Invoke(animatorPlayer.GetInteger("CurrentState"));
        }
    }

    public void OnAnimationEnd() {
        if (OnAnimationEndEvent != null) {
            OnAnimationEndEvent.Invoke(animatorPlayer.GetInteger("CurrentState"));
        }
    }

    public Transform SpeechBubbleReference {
        get {
            if (speechBubbleReference != null) {
                return speechBubbleReference;
            }
            else
            {
                // Falls back to the character's own transform when no bubble anchor was set.
                return transform;
            }
            }
    }
}
