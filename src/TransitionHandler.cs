/*
 * Fades the screen through a material blitted over each rendered frame: fade-out drives "_Fade"
 * from 0 up to 1 and fade-in brings it back to 0. FadeOut raises OnFadeOutStart, waits out slow
 * frames, ramps the value up, raises OnFadeOutDone, holds for inBlackTime and can chain FadeIn,
 * which ramps down and raises OnFadeInDone. Transitioning stays true across that span, and the say
 * dialog reads it to defer hiding and showing. Input is blocked through one shared InputService
 * block object, with inputBlockQueue counting how many requests hold it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class TransitionHandler : MonoBehaviour
{
	public static TransitionHandler Instance = null;

	[SerializeField]
	private bool _Transitioning = false;
	public Material TransitionMaterial;

	public const float TRANSITION_TIME = 1.5f;

	public event OnFadeOutStartHandler OnFadeOutStart;
	public event OnFadeOutDoneHandler OnFadeOutDone;

	public event OnFadeInStarthandler OnFadeInStart;
	public event OnFadeInDoneHandler OnFadeInDone;

	public delegate void OnFadeOutStartHandler();
	public delegate void OnFadeOutDoneHandler();

	public delegate void OnFadeInStarthandler();
	public delegate void OnFadeInDoneHandler();

	public float inBlackTime = .5f;

	private float currentTransitionTime = 0f;

	[Range(0f, 2f)]
	public float timeTaken = 1.0f;
	private float timeStarted;

	/// <summary>
	/// Counts CreateInputBlock calls not yet matched by DestroyInputBlock. The block object is
	/// removed only when a release finds this at one or less.
	/// </summary>
	public int inputBlockQueue = 0;
	private bool hasBlockHere; //check if current scene to used this handler has input block

	public bool Transitioning
	{
		get
		{
			return _Transitioning;
		}
	}

	public static float DefaultFadeTime
	{
		get
		{
			return 0.7f;
		}
	}

	public void OnEnable()
	{
		// Enabling applies SetSceneToBlack, so the scene stays covered until a fade-in lowers
		// "_Fade".
		Instance = this;
		SetSceneToBlack();

		// Subscribing these handlers keeps every event non-null while the handler is enabled,
		// which the direct OnFadeOutDone() and OnFadeInDone() calls rely on.
		OnFadeInStart += TransitionHandler_OnFadeInStart;
		OnFadeOutStart += TransitionHandler_OnFadeOutStart;
		OnFadeInDone += TransitionHandler_OnFadeInDone;
		OnFadeOutDone += TransitionHandler_OnFadeOutDone;
	}

	public void OnDisable()
	{
		SetSceneToWhite();

		OnFadeInStart -= TransitionHandler_OnFadeInStart;
		OnFadeOutStart -= TransitionHandler_OnFadeOutStart;
		OnFadeInDone -= TransitionHandler_OnFadeInDone;
		OnFadeOutDone -= TransitionHandler_OnFadeOutDone;
	}

	public void SetFadeColor(Color colorToSet)
	{
		TransitionMaterial.SetColor("_Color", colorToSet);
	}

	public void RevertFadeColor()
	{
		SetFadeColor(Color.black);
	}

	public void SetSceneToBlack(bool block = false)
	{
		if (block && !InputService.Instance.blockObject) CreateInputBlock();

		TransitionMaterial.SetFloat("_Cutoff", 1f);
		TransitionMaterial.SetFloat("_Fade", 1f);
	}

	public void SetSceneToWhite()
	{
		TransitionMaterial.SetFloat("_Cutoff", 1f);
		TransitionMaterial.SetFloat("_Fade", 0f);
	}

	public void FadeOutScene(bool fadeIn = true, float specifiedFadeOutTime = 0f, float specifiedFadeInTime = 0f)
	{
		currentTransitionTime = 0;
		Debug.LogWarning("Fading out scene " + specifiedFadeOutTime + " fade in time " + specifiedFadeInTime);
		StartCoroutine(FadeOut(specifiedFadeOutTime, fadeIn, specifiedFadeInTime)); ;
	}

	public void FadeInScene(bool waitForBlack = false, float specifiedFadeInTime = 0f)
	{
		currentTransitionTime = 0;
		Debug.LogWarning("Fading in scene " + specifiedFadeInTime);
		StartCoroutine(FadeIn(specifiedFadeInTime, waitForBlack));
	}

	public void StartTransition(float specifiedFadeOutTime = 0f, float specifiedFadeInTime = 0f)
	{
		currentTransitionTime = 0f;
		StartCoroutine(FadeOut(specifiedFadeOutTime, true, specifiedFadeInTime));
	}

	public bool IsScreenBlack()
	{
		return TransitionMaterial.GetFloat("_Cutoff") == 1f && TransitionMaterial.GetFloat("_Fade") == 1f;
	}

	private IEnumerator FadeOut(float specifiedfadeOutTime, bool fadeIn = true, float specifiedFadeInTime = 0f)
	{
		// Listeners run before any waiting. Then frames longer than 0.1 s, such as a hitch after
		// loading, are skipped so the ramp does not start with a jump.
		if (OnFadeOutStart != null) OnFadeOutStart();

		//give a small delay in waiting for our animations to catch up	
		while (Time.deltaTime > 0.1f)
			yield return null;

		// A specified time is shortened by 0.05 s, so 1.0 gives a 0.95 s fade-out. Zero or a
		// negative value falls back to 0.7 s.
		float fadeOutTime = DefaultFadeTime;

		if (specifiedfadeOutTime > 0f)
			fadeOutTime = specifiedfadeOutTime - .05f;

		_Transitioning = true;
		CreateInputBlock(); hasBlockHere = true;
		//block input so they wont click while in transition
		Debug.LogWarning("Fading out with time " + fadeOutTime);
		float fadeAmount = 0f;

		// The ramp is elapsed time over fade time, clamped. With a 0.7 s fade and 0.72 s elapsed
		// it reads 1.03 and clamps to 1, and the loop ends after that frame is shown.
		while (fadeAmount != 1f)
		{
			fadeAmount = currentTransitionTime / fadeOutTime;

			fadeAmount = Mathf.Clamp01(fadeAmount);
			TransitionMaterial.SetFloat("_Fade", fadeAmount);
			yield return null;
			currentTransitionTime += Time.deltaTime;
		}

		// Without a chained fade-in, Transitioning ends here. With one, it stays true through the
		// black hold and the whole fade-in.
		if (fadeIn == false)
			_Transitioning = false;
		OnFadeOutDone();
		currentTransitionTime = 0f;
		yield return new WaitForSeconds(inBlackTime);

		if (fadeIn == true)
			StartCoroutine(FadeIn(specifiedFadeInTime, false));
	}

	private IEnumerator FadeIn(float specifiedFadeInTime, bool waitForBlack = false)
	{
		if (OnFadeInStart != null) OnFadeInStart();

		//give a small delay in waiting for our animations to catch up	
		while (Time.deltaTime > 0.1f)
			yield return null;

		float fadeInTime = DefaultFadeTime;

		if (specifiedFadeInTime > 0f)
			fadeInTime = specifiedFadeInTime;

		if (waitForBlack == true)
			yield return new WaitForSeconds(inBlackTime);

		_Transitioning = true;

		//for fades during cutscene. blocks if someone else isnt blocking
		if (!InputService.Instance.blockObject)
		{
			// FadeIn adds a block only when none exists. After a FadeOut that created one (count
			// 1), it reuses that block, and the release at full clear drops the count to zero and
			// destroys it.
			hasBlockHere = true;
			CreateInputBlock();
		}

		float fadeAmount = 1f;

		Debug.LogWarning("Fading in with time " + fadeInTime);
		while (fadeAmount != 0f)
		{
			fadeAmount = 1.0f - (currentTransitionTime / fadeInTime);

			fadeAmount = Mathf.Clamp01(fadeAmount);

			TransitionMaterial.SetFloat("_Fade", fadeAmount);

			//if im a fade handler that has block that gets destroyed halfway, destroy also yourself
			if (fadeAmount == 0f && InputService.Instance.blockObject)
			{
				hasBlockHere = false;
				DestroyInputBlock();
			}

			yield return null;
			currentTransitionTime += Time.deltaTime;
		}

		_Transitioning = false;
		OnFadeInDone();
	}

	private void TransitionHandler_OnFadeInStart()
	{
		timeStarted = Time.time;
	}

	private void TransitionHandler_OnFadeOutStart()
	{
		timeStarted = Time.time;
	}

	private void TransitionHandler_OnFadeOutDone()
	{
	}

	private void TransitionHandler_OnFadeInDone()
	{
	}

	public void OnRenderImage(RenderTexture source, RenderTexture destination)
	{
		Graphics.Blit(source, destination, TransitionMaterial);
	}

	public void CreateInputBlock()
	{
		if (InputService.Instance != null)
		{
			InputService isvs = InputService.Instance;

			// The block object is created once and shared. Later calls only raise the count and
			// keep keyboard navigation off.
			if (InputService.Instance.blockObject == null)
				InputService.Instance.blockObject = GameObject.Instantiate(isvs.raycastBlock, isvs.transform);

			inputBlockQueue += 1;

			isvs.isKBNavActive = false;
		}
	}

	public void DestroyInputBlock(bool forceDestroy = false)
	{
		if (InputService.Instance != null)
		{
			InputService isvs = InputService.Instance;
			if (forceDestroy == true)
			{
				Destroy(InputService.Instance.blockObject);
				InputService.Instance.blockObject = null;
				inputBlockQueue = 0;
				isvs.isKBNavActive = true;
			}
			else
			{
				if (InputService.Instance.blockObject != null)
				{
					// With two holders, the count goes from 2 to 1 and the block stays; the next
					// release destroys it. Nothing changes when no block object exists.
					if (inputBlockQueue <= 1)
					{
						Destroy(InputService.Instance.blockObject);
						inputBlockQueue = 0;
						InputService.Instance.blockObject = null;

						//yuck, but town relies on kb nav not being blocked for the say dialogue
						if (TownController.Instance != null)
						{
							Image skipMask = TownController.Instance.townSayDialogue.m_NextMask;
							if (skipMask != null && skipMask.IsActive())
							{
								// If the town say dialog's next mask is showing, keyboard
								// navigation stays off even though the block is gone.
								isvs.isKBNavActive = false;
								return;
							}
						}

						isvs.isKBNavActive = true;
					}
					else if (inputBlockQueue > 0)
					{
						inputBlockQueue -= 1;
					}
				}
			}
		}
	}

	public bool HasInputBlock()
	{
		if (inputBlockQueue > 0)
			return true;
		else
			return false;
	}
}
