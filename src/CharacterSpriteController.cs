/*
 * Runs one campaign character's sprite: animator state changes, particles that follow the
 * character, hit effects, blinking and fading, jumps, sound and voice playback, and the relay of
 * animation events. States are requested through the Animator's "NextState" integer and "Reset"
 * trigger. Update copies the Animator's "CurrentState" back into m_CurrentState each frame, and
 * both ChangeState and the jump coroutine read that copy. Looping particles are tracked by name in
 * two dictionaries, one for those spawned by animation events and one for those spawned by code,
 * so repeat spawns are skipped and the particles can be removed later. Animation events call
 * SpawnAnimationParticle, OnEffect, OnAnimationStart and OnAnimationEnd, and the last three
 * forward to public UnityEvents.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

public class CharacterSpriteController : MonoBehaviour {

	[SerializeField]
	public CampaignCharacterController characterController;
	public SpriteRenderer characterSpriteRenderer;
	public Animator animator;

	public bool isLookingRight;
	public Color bloodColor;
	public List<AnimationSpriteLoader> animationSpriteLoader;
	public MobVoiceGroup voiceData;
	/// <summary>
	/// Anchor transforms chosen by index in SpawnParticle. An index of −1 or one out of range falls
	/// back to this object's transform.
	/// </summary>
	[SerializeField]
	private List<Transform> particlePoints = new List<Transform>();
	[SerializeField]
	protected Transform speechBubblePosition;

	[SerializeField]
	private List<GameObject> PlusLevelParticles = new List<GameObject>();

	[SerializeField]
	private Transform hpBarPosition;


	[SerializeField]
	private SpriteRenderer shadow;

	/// <summary>
	/// Copy of the Animator's "CurrentState" refreshed in Update, so right after ChangeState it
	/// still holds the old state.
	/// </summary>
	private CampaignSpriteStates m_CurrentState = CampaignSpriteStates.IDLE;

	/// <summary>
	/// Looping particles spawned from code, keyed by particle name.
	/// </summary>
	private Dictionary<string, GameObject> particleObjects = new Dictionary<string, GameObject>();
	/// <summary>
	/// Looping particles spawned by animation events, keyed by particle name. ChangeState clears
	/// them all.
	/// </summary>
	private Dictionary<string, GameObject> animationParticleObjects = new Dictionary<string, GameObject>();

	[HideInInspector]
	public UnityEvent OnAttackEvent = new UnityEvent ();

	[HideInInspector]
	public UnityEvent OnEffectEvent = new UnityEvent ();

	public UnityIntEvent OnAnimationStartEvent = new UnityIntEvent ();

	public UnityIntEvent OnAnimationEndEvent = new UnityIntEvent ();

    /// <summary>
    /// The Animator found here replaces whatever was assigned to the public field.
    /// </summary>
    void Start () {
		animator = GetComponent<Animator>();

        ChangeState(CampaignSpriteStates.IDLE);
	}

    private void Update()
    {
        m_CurrentState = (CampaignSpriteStates)animator.GetInteger("CurrentState");
    }

    /// <summary>
    /// Clears the animation-spawned particles first. It then fires "Reset" when the current state
    /// is not IDLE and is either different from the new state or forceReset is set. Example: going
    /// from IDLE, or from ATTACK to ATTACK without forceReset, only sets NextState.
    /// </summary>
    public void ChangeState(CampaignSpriteStates newState, bool forceReset = false)
    {
        RemoveAllParticles(true);

        if (m_CurrentState != newState && m_CurrentState != CampaignSpriteStates.IDLE)
        {
            animator.SetTrigger("Reset");
        }

        if (m_CurrentState != CampaignSpriteStates.IDLE && forceReset)
        {
            animator.SetTrigger("Reset");
        }

        animator.SetInteger("NextState", (int)newState);
    }

    public void FadeSprite()
    {
        foreach (GameObject g in PlusLevelParticles)
        {
            g.SetActive(false);
        }

        StartCoroutine(FadingSprite());
    }

    /// <summary>
    /// Lowers alpha by 2.25 per second, so a fully opaque sprite vanishes in about 0.44 s. The loop
    /// watches only the sprite's alpha, and the shadow fades at the same rate.
    /// </summary>
    IEnumerator FadingSprite()
    {
        while (characterSpriteRenderer.color.a > 0)
        {
            Color spriteColor = characterSpriteRenderer.color;
            characterSpriteRenderer.color = new Color(spriteColor.r, spriteColor.g, spriteColor.b, spriteColor.a - Time.deltaTime * 2.25f);

            Color shadowColor = shadow.color;
            shadow.color = new Color(shadowColor.r, shadowColor.g, shadowColor.b, shadowColor.a - Time.deltaTime * 2.25f);
            yield return null;
        }
    }

    /// <summary>
    /// Expects "name" or "name,index". With only a name, the index stays −1 and the particle
    /// follows this transform.
    /// </summary>
    public void SpawnAnimationParticle(string stringParam)
    {
        if (string.IsNullOrEmpty(stringParam))
        {
            return;
        }

        string[] spawnParams = stringParam.Split(new char[] { ',' });
        
        string particleName = "";
        int parentIndex = -1;

        if (spawnParams.Length >= 1)
        {
            particleName = spawnParams[0];
        }

        if (spawnParams.Length >= 2)
        {
            // If the text is not a number, TryParse sets parentIndex to 0, so "Fire,x" attaches to
            // particlePoints[0] rather than to this transform.
            int.TryParse(spawnParams[1], out parentIndex);
        }

        Debug.Log("Spawning particle:" + stringParam + " name: " + particleName + " parentIndex: " + parentIndex);
        SpawnParticle(particleName, parentIndex, true);
    }

    /// <summary>
    /// Level is counted from 1, so level 1 turns on element 0. Level 0 and levels above the list
    /// count are ignored.
    /// </summary>
    public void ActivatePlusLevelParticle(int level)
    {
        if (level == 0)
        {
            return;
        }

        if (level > PlusLevelParticles.Count)
        {
            return;
        }

        PlusLevelParticles[level - 1].SetActive(true);

    }

    /// <summary>
    /// Loads the prefab from "Particles/Campaign/" + name. Nothing spawns when the asset is missing
    /// or has no ParticleSystem.
    /// </summary>
    public void SpawnParticle(string particleName, int particlePointIndex = -1, bool fromAnimation = false)
    {
        GameObject particlePrefab = AssetService.Instance.GetRegularAsset<GameObject>("Particles/Campaign/" + particleName);

        if (particlePrefab != null)
        {
            ParticleSystem system = particlePrefab.GetComponent<ParticleSystem>();

            if (system != null)
            {
                // Only looping systems are deduplicated. An animation spawn checks its own
                // dictionary and then the code dictionary, so a looping particle already started
                // from code also blocks an animation spawn of the same name.
                if (system.main.loop)
                {
                    if (fromAnimation)
                    {
                        if (animationParticleObjects.ContainsKey(particleName))
                        {
                            return;
                        }
                    }

                    if (particleObjects.ContainsKey(particleName))
                    {
                        return;
                    }
                }

                Transform particlePoint = null;

                // The particle is not parented. FollowTransform keeps it on the chosen anchor.
                if (particlePointIndex >= 0 && particlePointIndex < particlePoints.Count)
                {
                    particlePoint = particlePoints[particlePointIndex];
                }

                GameObject particleObject = GameObject.Instantiate(particlePrefab) as GameObject;

                FollowTransform f = particleObject.gameObject.AddComponent<FollowTransform>();

                if (particlePoint != null)
                {
                    f.Init(particlePoint);
                }
                else
                {
                    f.Init(transform);
                }

                ParticleSystem particleObjectSystem = particleObject.GetComponent<ParticleSystem>();

                if (particleObjectSystem != null)
                {
                    if (particleObjectSystem.main.loop)
                    {
                        if (fromAnimation)
                        {
                            animationParticleObjects.Add(particleName, particleObject);
                        }
                        else
                        {
                            particleObjects.Add(particleName, particleObject);
                        }
                    }
                    else
                    {
                        // Non-looping particles are not tracked, and ParticleDestroy is left to
                        // clean them up.
                        particleObjectSystem.gameObject.AddComponent<ParticleDestroy>();
                    }
                }
            }
        }
    }

    /// <summary>
    /// Only "Barrier" and "SquireStand" create anything. Both are spawned as children and given
    /// this character. Any other name that loads finds no branch and spawns nothing.
    /// </summary>
    public void SpawnEffectAnimation(string effectName)
    {
        GameObject effectPrefab = AssetService.Instance.GetRegularAsset<GameObject>("CampaignPrefabs/" + effectName);

        if (effectPrefab == null)
        {
            return;
        }

        if (effectName == "Barrier")
        {
            GameObject shieldObject = GameObject.Instantiate(effectPrefab, this.transform) as GameObject;
            ShieldAnimationController script = shieldObject.GetComponent<ShieldAnimationController>();
            script.Init(characterController);
        }
        else if (effectName == "SquireStand")
        {
            Debug.Log("spawning " + effectName);
            GameObject squireStand = GameObject.Instantiate(effectPrefab, this.transform) as GameObject;
            SquireStandAnimationController script = squireStand.GetComponent<SquireStandAnimationController>();
            script.Init(characterController);

        }
    }

    /// <summary>
    /// When fromAnimation is set but the name is not among the animation particles, the
    /// code-spawned dictionary is searched instead.
    /// </summary>
    public void RemoveParticle(string particleName, bool fromAnimation = false)
    {
        Debug.Log("Removing " + particleName);
        if (fromAnimation && animationParticleObjects.ContainsKey(particleName))
        {
            GameObject particleObject = animationParticleObjects[particleName];
            animationParticleObjects.Remove(particleName);
            Destroy(particleObject);
        }
        else
        {
            if (particleObjects.ContainsKey(particleName))
            {
                GameObject particleObject = particleObjects[particleName];
                particleObjects.Remove(particleName);
                Destroy(particleObject);
            }
        }
    }

    public void RemoveAllParticles(bool fromAnimation = false)
    {
        Dictionary<string, GameObject> tempDictionary;

        if (fromAnimation)
        {
            tempDictionary = animationParticleObjects;
        }
        else
        {
            tempDictionary = particleObjects;
        }

        // The entries are copied out first because removing keys while enumerating the same
        // dictionary throws InvalidOperationException.
        List<KeyValuePair<string, GameObject>> keyValueList = new List<KeyValuePair<string, GameObject>>();

        foreach (KeyValuePair<string, GameObject> kvp in tempDictionary)
        {
            keyValueList.Add(kvp);
        }

        foreach (KeyValuePair<string, GameObject> kvp in keyValueList)
        {
            GameObject particleObject = tempDictionary[kvp.Key];
            tempDictionary.Remove(kvp.Key);
            Destroy(particleObject);
        }
    }

    /// <summary>
    /// The running blink is kept so a new call can stop it and reset the colour to white before
    /// starting again.
    /// </summary>
    IEnumerator blinkingSpriteTask;
    public void BlinkSprite(Color blinkColor, float speed = 5, int blinkCount = 1)
    {
        if (blinkingSpriteTask != null)
        {
            StopCoroutine(blinkingSpriteTask);
            characterSpriteRenderer.color = Color.white;
        }

        blinkingSpriteTask = BlinkingSprite(blinkColor, speed, blinkCount);
        StartCoroutine(blinkingSpriteTask);
    }

    /// <summary>
    /// Each blink lerps from white to blinkColor and back, with each half taking about 1/speed
    /// seconds. Example: speed 5 and count 2 take roughly 0.8 s. Color.Lerp clamps t, so every half
    /// ends exactly on its end colour.
    /// </summary>
    IEnumerator BlinkingSprite(Color blinkColor, float speed, int blinkCount)
    {
        if (blinkCount <= 0)
        {
            yield break;
        }

        int currentCount = 0;

        while (currentCount < blinkCount)
        {
            float currentTime = 0;


            while (currentTime < 1)
            {
                currentTime += Time.deltaTime * speed;
                characterSpriteRenderer.color = Color.Lerp(Color.white, blinkColor, currentTime);
                yield return null;
            }

            currentTime = 0;

            while (currentTime < 1)
            {
                currentTime += Time.deltaTime * speed;
                characterSpriteRenderer.color = Color.Lerp(blinkColor, Color.white, currentTime);
                yield return null;
            }

            currentCount++;

        }

        yield return null;
    }

    /// <summary>
    /// The effects are placed at the sprite's position and scaled like this object, with x mirrored
    /// when the character looks right. The type-specific effect spawns only for the four listed hit
    /// types, but blood (tinted with bloodColor) and spark are spawned on every call.
    /// </summary>
    public void SpawnHitParticle(HitType type)
    {
        Vector3 position = characterSpriteRenderer.transform.position;

        Vector3 scale = this.transform.localScale;

        if (isLookingRight)
        {
            scale.x = scale.x * -1;
        }

        string bloodParticle = "";

        Debug.Log("Hit type: " + type);
        switch (type) {
            case HitType.Slash:
                bloodParticle = "Slash";
                break;
            case HitType.Bite:
                bloodParticle = "Bite";
                break;
            case HitType.LightPound:
                bloodParticle = "LightPunch";
                break;
            case HitType.HeavyPound:
                bloodParticle = "HeavyPunch";
                break;
            default:
                bloodParticle = "None";
                break;

        }

        if (bloodParticle != "None")
        {
            GameObject punchParticle = AssetService.Instance.GetRegularAsset<GameObject>("Particles/Campaign/" + bloodParticle);

            if (punchParticle != null)
            {
                GameObject punchObject = GameObject.Instantiate(punchParticle) as GameObject;
                punchObject.transform.position = position;
                punchObject.transform.localScale = scale;
            }
        }


        GameObject bloodParticlePrefab = AssetService.Instance.GetRegularAsset<GameObject>("Particles/Campaign/Blood");

        if (bloodParticlePrefab != null)
        {
            GameObject bloodObject = GameObject.Instantiate(bloodParticlePrefab) as GameObject;
            bloodObject.transform.position = position;
            bloodObject.transform.localScale = scale;

            ParticleColorer script = bloodObject.GetComponent<ParticleColorer>();
            script.Init(bloodColor);
        }

        GameObject sparkParticle = AssetService.Instance.GetRegularAsset<GameObject>("Particles/Campaign/Spark");

        if (sparkParticle != null)
        {
            GameObject sparkObject = GameObject.Instantiate(sparkParticle) as GameObject;
            sparkObject.transform.position = position;
            sparkObject.transform.localScale = scale;
        }

    }

    public void JumpIn()
    {
        JumpToPosition(new Vector3(4, 0, 0));
    }

    public void JumpBack()
    {
        JumpToPosition(new Vector3(-4, 0, 0));
    }

    public void JumpToPosition(Vector3 position)
    {
        StartCoroutine(JumpToPositionTask(position));
    }

    /// <summary>
    /// targetPosition is an offset from the start position, such as ±4 on x from JumpIn and
    /// JumpBack.
    /// </summary>
    IEnumerator JumpToPositionTask(Vector3 targetPosition)
    {
        Vector3 oldPos = transform.position;

        Vector3 newPos = Vector3.zero;
        bool isActive = false;
        ChangeState(CampaignSpriteStates.JUMP);

        // Waits until Update reports the JUMP state, because the Animator only takes NextState on
        // a later frame.
        while (!isActive)
        {
            if (m_CurrentState == CampaignSpriteStates.JUMP)
            {
                isActive = true;
            }
            yield return null;
        }

        // Moves along the offset by the animation's normalized time while the named jump state
        // plays. The snap below is needed because the last frame inside the loop can stop short of
        // 1.
        while (animator.GetCurrentAnimatorStateInfo(0).IsName("JUMP (State 16)"))
        {
            newPos = Vector3.Lerp(oldPos, oldPos + targetPosition, animator.GetCurrentAnimatorStateInfo(0).normalizedTime);
            transform.position = newPos;
            yield return null;
        }

        newPos = Vector3.Lerp(oldPos, oldPos + targetPosition, 1);
        transform.position = newPos;
    }

    public Transform HPBarPosition {
        get { return hpBarPosition; }
    }

    public List<AnimationSpriteLoader> AnimationSpriteLoaders
    {
        get { return animationSpriteLoader; }
    }

    /// <summary>
    /// Lowers the pitch by 0.1 for each Ferocity stack above the first while the character is
    /// alive. Example: 3 stacks give a pitch of 0.8.
    /// </summary>
    public void PlaySFX(string sfx)
    {
        AudioSource audio = SoundService.Instance.PlaySFX(sfx, true);
        StatusEffectObject s = characterController.CharacterData.CharacterActiveStatusEffects.FindStatusEffectObject(StatusEffect.Ferocity);

        if(s != null)
        {
            if (audio != null && characterController.CharacterData.IsAlive)
            {
                audio.pitch = 1 - 0.1f * (s.stacks - 1);
            }
        }
   
    }

    public void PlayVoice(string key)
    {

        if (voiceData == null)
        {
            Debug.Log("No VoiceData");
            return;
        }

        Debug.Log("Has VoiceData");

        // A key that is not found or has no files plays nothing.
        VoiceKey v = voiceData.voiceKeys.Find(x => x.key == key);

        if (v != null && v.fileNames.Count > 0)
        {
            // The int overload of Random.Range excludes its maximum, so every file index can be
            // picked.
            int soundRand = UnityEngine.Random.Range(0, v.fileNames.Count);
            string s = v.fileNames[soundRand];
            Debug.Log("Has Voice file: " + s);
            SoundService.Instance.PlaySFX(s, true);
        }

    }

    public void OnEffect()
    {
        if (OnEffectEvent != null)
        {
            OnEffectEvent.Invoke();
        }
    }

    public void OnAnimationStart()
    {
        if (OnAnimationStartEvent != null)
        {
            OnAnimationStartEvent.Invoke(animator.GetInteger("CurrentState"));
        }
    }

    public void OnAnimationEnd()
    {
        if (OnAnimationEndEvent != null)
        {
            OnAnimationEndEvent.Invoke(animator.GetInteger("CurrentState"));
        }
    }

    /// <summary>
    /// Falls back to the character's own transform when no bubble anchor is assigned.
    /// </summary>
    public Transform SpeechBubbleReference {
        get {
            if (speechBubblePosition != null) {
                return speechBubblePosition;
            } else {
                return transform;
            }
        }
    }
}
