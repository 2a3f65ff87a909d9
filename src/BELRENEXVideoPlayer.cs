/*
 * Plays a video file from streaming assets into a UI RawImage, with optional fade-in, subtitles
 * and a skip prompt. Init resets the state, builds the video and subtitle file names, sizes the
 * image for the letterbox orientation, then starts the PlayVideo coroutine. PlayVideo adds a
 * VideoPlayer, waits for it to prepare, fits the image to the video's aspect ratio, plays, and
 * polls until the clip stops or overrideEarlyEnd is set. Update starts SkipTask on any key or
 * controller button; SkipTask shows the skip prompt, hides it after five idle seconds, and sets
 * overrideEarlyEnd on Escape or the scroll-positive action. OnEnd restores keyboard navigation,
 * fires the end callback and closes the top popup.
 */
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.Video;
using UnityEngine.UI;
using InControl;
using ObriTro;


[RequireComponent(typeof(MediaPlayerCtrl), typeof(CanvasScaler), typeof(CanvasGroup))]
public class BELRENEXVideoPlayer : MonoBehaviour
{
    /// <summary>
    /// RawImage host that receives the video texture; its RectTransform is resized first by
    /// orientation, then by the video's aspect ratio.
    /// </summary>
    [SerializeField] GameObject imageObject;
    CanvasGroup canvasGroup;
    MediaPlayerCtrl player;

    public string m_fileName = "";
    public string m_subtitleFileName = "";
    public bool isAutoPlayOnReady = true;

    BELRENEXAction m_OnVideoFirstFrameReadyCallback;
    BELRENEXAction m_OnVideoEndCallback;

    SubtitleDisplayer subtitleDisplayer;

    [HideInInspector]
    public bool IsReady, IsPlaying, IsInitialized, IsFirstFrameReady;

    public bool isLetterboxHorizontal;
    public bool isFadeInOnPlay;

    public bool isSkipEnabled = true;
    [SerializeField] CanvasGroup SkipCanvas;
    /// <summary>
    /// Starts at float.MaxValue. Update resets it to 0 on every press, and SkipTask adds deltaTime
    /// each frame. The prompt fades out once it passes 5 seconds.
    /// </summary>
    float skipWaitTimer = float.MaxValue;

    /// <summary>
    /// Counts seconds played by summing deltaTime in the PlayVideo loop; Init resets it to zero.
    /// </summary>
    public float seekPosition = 0f;
	/// <summary>
	/// Set by SkipTask and read by the PlayVideo loop to stop playback early.
	/// </summary>
	bool overrideEarlyEnd;
	/// <summary>
	/// Non-null while SkipTask runs, so repeated presses only reset the timer instead of starting
	/// more coroutines. It is cleared only after the prompt fades out.
	/// </summary>
	IEnumerator skipTaskCache;
    /// <summary>
    /// Must run before Play. It turns keyboard navigation off until OnEnd turns it back on.
    /// Example: "Intro" gives "Intro.mp4" and "IntroSubtitle" plus the language abbreviation plus
    /// ".txt".
    /// </summary>
    public void Init(string videoFileName, bool playOnReady = true, bool fadeIn = false, BELRENEXAction onVideoFirstFrameReadyCallback = null, BELRENEXAction onVideoEndCallback = null)
    {
        BELRENEXSingletonBase<InputService>.Instance.isKBNavActive = false;
        gameObject.AddComponent<InputManager>().Init(null, true);
        player = GetComponent<MediaPlayerCtrl>();
        canvasGroup = GetComponent<CanvasGroup>();
        subtitleDisplayer = GetComponent<SubtitleDisplayer>();
        canvasGroup.alpha = 0f;

        // The prompt text key depends on whether the current input device is a controller.
        SkipCanvas.GetComponentInChildren<Text>().text = BELRENEXSingletonBase<LocalizationService>.Instance.GetLocalizedText(GameData.INPUT_DEVICE==INPUT_DEVICE_ENUM.CONTROLLER ? "skipVideoControllerText" : "skipVideoText");
        SkipCanvas.gameObject.SetActive(true);
        // The prompt is active but fully transparent until SkipTask fades it in.
        SkipCanvas.alpha = 0f;

        seekPosition = 0f;

        m_fileName = videoFileName;
        m_fileName += ".mp4";
        m_subtitleFileName = videoFileName + "Subtitle" + BELRENEXSingletonBase<LocalizationService>.Instance.GetLangAbbr() + ".txt";
        m_OnVideoFirstFrameReadyCallback = onVideoFirstFrameReadyCallback;
        m_OnVideoEndCallback = onVideoEndCallback;

        isAutoPlayOnReady = playOnReady;
        isFadeInOnPlay = fadeIn;

        IsInitialized = true;
        IsReady = false;
        IsPlaying = false;

        // This must run before PlayVideo, which reads the image's rect when it computes the
        // aspect-fit size.
        InitializeLetterboxOrientation();

        StartCoroutine(PlayVideo());
    }

    /// <summary>
    /// Makes the image a square the size of the scaler's reference width (horizontal) or height
    /// (vertical), and matches the scaler to that axis (0 = width, 1 = height). Example: with a
    /// 1920x1080 reference and horizontal letterbox, the image becomes 1920x1920.
    /// </summary>
    private void InitializeLetterboxOrientation()
    {
        CanvasScaler scaler = GetComponent<CanvasScaler>();
        RectTransform i_transform = imageObject.GetComponent<RectTransform>();

        //Letterbox horizontal
        if (isLetterboxHorizontal)
        {
            i_transform.sizeDelta = new Vector2(scaler.referenceResolution.x, scaler.referenceResolution.x);
            scaler.matchWidthOrHeight = 0f;
        }
        else if (!isLetterboxHorizontal)
        {
            i_transform.sizeDelta = new Vector2(scaler.referenceResolution.y, scaler.referenceResolution.y);
            scaler.matchWidthOrHeight = 1f;
        }
    }

    void Update()
    {
        if (!isSkipEnabled)
            return;

        if (Input.anyKeyDown||BELRENEXSingletonBase<InputService>.Instance.InControlActions.ActiveDevice.AnyButtonWasPressed)
        {
            if (skipTaskCache == null)
            {
                skipTaskCache = SkipTask();
                StartCoroutine(skipTaskCache);
            }
            // Every press restarts the five-second visibility window of a running SkipTask.
            skipWaitTimer = 0f;
        }
    }

    IEnumerator SkipTask() {
        yield return new WaitForEndOfFrame();
        skipWaitTimer = 0f;
        LeanTween.value(SkipCanvas.gameObject, 0f, 1f, 0.5f).setOnUpdate((float v) =>
        {
            SkipCanvas.GetComponent<CanvasGroup>().alpha = v;
        });

		// Polls once per frame until the prompt times out or a skip is accepted.
		while (true) {
			skipWaitTimer += Time.deltaTime;

			// After 5 seconds without input, the prompt fades out over 0.5 s. The coroutine waits
			// for that fade, then clears the cache so the next press can show the prompt again.
			if (skipWaitTimer > 5f) {
				LeanTween.value (SkipCanvas.gameObject, 1f, 0f, 0.5f).setOnUpdate ((float v) => {
					SkipCanvas.GetComponent<CanvasGroup> ().alpha = v;
				});

				yield return new WaitForSeconds(0.5f);
                skipTaskCache = null;
                yield break;
			}

			if (Input.GetKeyDown(KeyCode.Escape)||BELRENEXSingletonBase<InputService>.Instance.InControlActions.scrollPositiveAction.WasPressed) {
				// A skip press is ignored until playback has started and the first frame is shown;
				// the loop simply continues.
				if (IsPlaying && IsFirstFrameReady) {
					overrideEarlyEnd = true;
					// Leaving the loop ends SkipTask with skipTaskCache still set, so Update
					// starts no further SkipTask after a skip.
					break;
				}
			}

			yield return null;
		}
    }

    /// <summary>
    /// If Init has not been called, this ends through OnFailed and OnEnd, which still runs the end
    /// callback and closes the popup.
    /// </summary>
    public void Play()
    {
        if (!IsInitialized)
        {
            OnFailed("Not Initialized");
            return;
        }
        IsPlaying = true;
        InitializeSubtitles();
    }

    /// <summary>
    /// A null argument is ignored. It comes either from ModService's load callback or from
    /// InitializeSubtitles when the file is missing.
    /// </summary>
    public void OnReceiveSubtitleFile(WWW subtitle)
    {
        if (subtitle != null)
        {
            subtitleDisplayer.Subtitle = subtitle.text;
            StartCoroutine(subtitleDisplayer.Begin());
        }
    }

    void OnReady()
    {
        Debug.Log("Video Ready");
        IsReady = true;
        if (isAutoPlayOnReady)
        {
            Play();
        }
    }

    void OnVideoFirstFrameReady()
    {
        IsFirstFrameReady = true;

        Debug.Log("Video Ready");
        if (isFadeInOnPlay)
        {
            LeanTween.value(gameObject, 0f, 1f, 0.5f).setOnUpdate((float v) =>
            {
                canvasGroup.alpha = v;
            });
        }
        else
        {
            canvasGroup.alpha = 1f;
        }

        if (m_OnVideoFirstFrameReadyCallback != null)
        {
            m_OnVideoFirstFrameReadyCallback();
        }
    }

    void InitializeSubtitles()
    {
        // Subtitles load only when the versioned PlayerPrefs flag equals 1. The file is looked up
        // under StreamingAssets/Subtitles.
        if (PlayerPrefs.GetInt(GameData.PLAYER_PREFS_VERSION+"SubtitleEnabled") == 1)
        {
            string subtitlePath = Application.streamingAssetsPath + "/Subtitles/" + m_subtitleFileName;

            if (System.IO.File.Exists(subtitlePath))
            {
                BELRENEXSingletonBase<ModService>.Instance.LoadFile(subtitlePath, null, OnReceiveSubtitleFile);
            }
            else
            {
                Debug.Log("No subs " + subtitlePath + " found");
                OnReceiveSubtitleFile(null);
            }
        }
    }

    void OnFailed(string reason)
    {
        Debug.LogError("Failed to play video: " + reason);
        OnEnd();
    }

    /// <summary>
    /// The end callback runs before the top popup is closed.
    /// </summary>
    void OnEnd()
    {
        Debug.Log("OnEnd");
        BELRENEXSingletonBase<InputService>.Instance.isKBNavActive = true;
        IsPlaying = false;

        if (m_OnVideoEndCallback != null)
        {
            m_OnVideoEndCallback();
        }

        BELRENEXSingletonBase<PopupService>.Instance.CloseTopestPopup(false, true);
    }

    IEnumerator PlayVideo()
    {
        string videoPath = Application.streamingAssetsPath + "/" + m_fileName;

        // Add a VideoPlayer to this object
        var vp = gameObject.AddComponent<VideoPlayer>();

        // Video clip from Url 
        vp.url = videoPath;

        // Send audio directly to the output
        vp.audioOutputMode = VideoAudioOutputMode.Direct;

        // Prepare is asynchronous; the loop below yields each frame until isPrepared is true.
        vp.Prepare();

        InitializeSubtitles();

        RectTransform imageTransform = imageObject.GetComponent<RectTransform>();
        Vector2 size = imageTransform.sizeDelta;
        while (!vp.isPrepared)
        {
            yield return null;
        }

        // Fits the image to the video while keeping the width. Horizontal example: rect width 1920
        // with a 1280x720 video gives ratio 0.5625 and height 1080. Vertical example: rect width
        // 1080 with a 1920x1080 video gives width 1080 × 1.777… = 1920.
        Vector2 vidSize = new Vector2(vp.width, vp.height);
        if (isLetterboxHorizontal)
        {
            float ratio = vidSize.y / vidSize.x;
            size.y = imageTransform.rect.size.x * ratio;
        }
        else
        {
            float ratio = vidSize.x / vidSize.y;
            size.x = imageTransform.rect.size.x * ratio;
        }

        imageTransform.sizeDelta = size;
        // Negates the current Y scale, which mirrors the image vertically.
        imageTransform.localScale = new Vector3(imageTransform.localScale.x, -imageTransform.localScale.y, 1);

        imageObject.GetComponent<RawImage>().texture = vp.texture;

        IsFirstFrameReady = true;
        if (m_OnVideoFirstFrameReadyCallback != null)
        {
            m_OnVideoFirstFrameReadyCallback();
        }

        vp.Play();
        // Sets audio track 0 to the game's SFX volume.
        vp.SetDirectAudioVolume(0, BELRENEXSingletonBase<SoundService>.Instance.SFXVolume);

        IsPlaying = true;

        // Waits one frame after Play before showing the canvas.
        yield return null;

        if (isFadeInOnPlay)
        {
            LeanTween.value(gameObject, 0f, 1f, 0.5f).setOnUpdate((float v) =>
            {
                canvasGroup.alpha = v;
            });
        }
        else
        {
            canvasGroup.alpha = 1f;
        }

        while (vp.isPlaying)
        {
			if (overrideEarlyEnd) {
				break;
			}

            seekPosition = seekPosition + Time.deltaTime;
            yield return null;
        }

        // Stops and finishes only if IsPlaying is still true, so OnEnd is not run again after an
        // earlier OnFailed.
        if (IsPlaying)
        {
            vp.Stop();
            OnEnd();

            Debug.LogError("DONE PLAYING");
        }
    }
}
