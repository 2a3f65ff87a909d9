/*
 * Plays and mixes the game's audio on one GameObject: one looping BGM source, a main and a backlog
 * voice source, and a list of SFX sources added per play. Effective volumes are a channel level
 * times the master level, read from PlayerPrefs in Init, and voice is also scaled by a
 * per-character factor taken from the clip name. Music changes run as coroutines that fade the old
 * track out over about half a second and the new one in, and the stored enumerators let a newer
 * request cancel an older one. One-shot SFX are watched until they finish and are then removed and
 * destroyed, while looping SFX stay until stopped. A scene unload reported by SceneService stops
 * voices and, unless skipped once, all other sounds.
 */
using UnityEngine;
using System.IO;
using System.Collections;
using System.Collections.Generic;
using System;
using UnityEngine;

public class SoundService : BELRENEXSingletonBase<SoundService>
{
    /// <summary>
    /// Read by the scene-unload handler; DontStopSoundOnUnload clears it for one unload, and the
    /// handler sets it back to true afterwards.
    /// </summary>
    private bool willStopSoundOnUnload = true;

    /// <summary>
    /// Upper-cased, these names key voVolumes; a voice clip is matched by the second
    /// underscore-separated part of its name, and Others supplies the factor for any name that
    /// matches none.
    /// </summary>
    public enum VACharas
    {
        Amelie = 0,
        Beatrice,
        Giselle,
        Kamala,
        Vel,
        Squire,
        Hugh,
        Others
    }
    /// <summary>
    /// One-shot and looping SFX sources, each a separate AudioSource component on this GameObject;
    /// the BGM and voice sources are kept out of this list, so the SFX loops and pause logic leave
    /// them alone.
    /// </summary>
    private List<AudioSource> m_SfxSources;
    /// <summary>
    /// Created lazily by PlayBGMTransition or PlaySongTask on first use.
    /// </summary>
    private AudioSource m_BGMSource;
    private AudioSource m_VoiceSource;
    /// <summary>
    /// Separate source for voice replays requested with fromBacklog, so a replay does not take over
    /// the main voice source.
    /// </summary>
    private AudioSource m_BacklogVoiceSource;

    //CHARACTER VOLUMES
    private Dictionary<string, VolumeRef> voVolumes;

    public AudioSource BGMSource
    {
        get { return m_BGMSource; }
    }

    public AudioSource VoiceSource
    {
        get { return m_VoiceSource; }
    }

    public AudioSource BacklogVoiceSource
    {
        get { return m_BacklogVoiceSource; }
    }

    //VOLUME
    private float m_MasterVolume;
    public float MasterVolume
    {
        get { return m_MasterVolume; }
    }
    /// <summary>
    /// Raw channel levels before master scaling; the public properties below apply the master
    /// factor.
    /// </summary>
    private float m_BGMVolume;
    private float m_SFXVolume;
    private float m_VoiceVolume;
    /// <summary>
    /// These eight VolumeRef objects are also the values stored in voVolumes, so the per-character
    /// setters below change what every later lookup returns.
    /// </summary>
    private VolumeRef m_VAAmelieVolume;
    private VolumeRef m_VABeatriceVolume;
    private VolumeRef m_VAGiselleVolume;
    private VolumeRef m_VAKamalaVolume;
    private VolumeRef m_VAVelVolume;
    private VolumeRef m_VASquireVolume;
    private VolumeRef m_VAHughVolume;
    private VolumeRef m_VAOthersVolume;

    /// <summary>
    /// Effective level, e.g. a BGM level of 0.5 with master 0.8 gives 0.4.
    /// </summary>
    public float BGMVolume
    {
        get { return m_BGMVolume * m_MasterVolume; }
    }

    public float SFXVolume
    {
        get { return m_SFXVolume * m_MasterVolume; }
    }

    public float VoiceVolume
    {
        get { return m_VoiceVolume * m_MasterVolume; }
    }


    /// <summary>
    /// Handles of running coroutines, kept so a newer request can stop the older one before both
    /// touch the same source.
    /// </summary>
    private IEnumerator playBGMEnumerator ,voiceFlowChecker, stopBGMEnumerator, fadeEnumerator;

    public int m_currentSoundCount;

    /// <summary>
    /// Fade loops add deltaTime times this value to a 0..1 progress, so a full fade takes about 1 /
    /// 2 = 0.5 seconds.
    /// </summary>
    private const float SOUND_FADE_SPEED = 2f;

    /// <summary>
    /// The SFX list is created here, before Start, so it exists for any method called before Init.
    /// </summary>
    private void Awake()
    {
        m_SfxSources = new List<AudioSource>();
    }

    /// <summary>
    /// Init runs here, so the volume levels and voVolumes are filled only from Start on.
    /// </summary>
    private void Start()
    {
        Init();
    }

    /// <summary>
    /// Registration follows the singleton check in the base; OnDisable removes the handler again.
    /// </summary>
    protected override void OnEnable()
    {
        base.OnEnable();
        SceneService.Instance.OnSceneUnloaded += Instance_OnSceneUnloaded;
    }

    private void OnDisable()
    {
        SceneService.Instance.OnSceneUnloaded -= Instance_OnSceneUnloaded;
    }

    /// <summary>
    /// Voices always stop; the rest stop unless DontStopSoundOnUnload was called since the last
    /// unload, and that skip covers only this one unload.
    /// </summary>
    private void Instance_OnSceneUnloaded(UnityEngine.SceneManagement.Scene scene)
    {
        StopAllVoiceSources();
        if (willStopSoundOnUnload)
        {
            StopAllSounds();
        }

        else
        {
            willStopSoundOnUnload = true;
        }
    }

    // Update is called once per frame
    void Update()
    {
    }

    /// <summary>
    /// Reads the saved levels under keys prefixed with GameData.PLAYER_PREFS_VERSION, defaulting to
    /// 1.0 except SFX at 0.5, and builds a fresh voVolumes; each enum name is added once, so
    /// Dictionary.Add meets no duplicate key.
    /// </summary>
    public void Init()
    {
        m_MasterVolume = PlayerPrefs.GetFloat(GameData.PLAYER_PREFS_VERSION + "MasterVolume", 1.0f);
        m_BGMVolume = PlayerPrefs.GetFloat(GameData.PLAYER_PREFS_VERSION + "BGMVolume", 1.0f);
        m_SFXVolume = PlayerPrefs.GetFloat(GameData.PLAYER_PREFS_VERSION + "SFXVolume", 0.5f);
        m_VoiceVolume = PlayerPrefs.GetFloat(GameData.PLAYER_PREFS_VERSION + "VoiceVolume", 1.0f);
        voVolumes = new Dictionary<string, VolumeRef>();
        // Keys are upper-cased enum names such as "AMELIE", so every lookup upper-cases the
        // clip-name part first; the assignment inside the call stores the same object in the
        // field.
        voVolumes.Add(VACharas.Amelie.ToString().ToUpper(),
            m_VAAmelieVolume = new VolumeRef(PlayerPrefs.GetFloat(GameData.PLAYER_PREFS_VERSION + "AmelieVolume", 1.0f))
            );
        voVolumes.Add(VACharas.Beatrice.ToString().ToUpper(),
            m_VABeatriceVolume = new VolumeRef(PlayerPrefs.GetFloat(GameData.PLAYER_PREFS_VERSION + "BeatriceVolume", 1.0f))
            );
        voVolumes.Add(VACharas.Giselle.ToString().ToUpper(),
            m_VAGiselleVolume = new VolumeRef(PlayerPrefs.GetFloat(GameData.PLAYER_PREFS_VERSION + "GiselleVolume", 1.0f))
           );
        voVolumes.Add(VACharas.Kamala.ToString().ToUpper(),
            m_VAKamalaVolume = new VolumeRef(PlayerPrefs.GetFloat(GameData.PLAYER_PREFS_VERSION + "KamalaVolume", 1.0f))
           );
        voVolumes.Add(VACharas.Vel.ToString().ToUpper(),
            m_VAVelVolume = new VolumeRef(PlayerPrefs.GetFloat(GameData.PLAYER_PREFS_VERSION + "VelVolume", 1.0f))
           );
        voVolumes.Add(VACharas.Squire.ToString().ToUpper(),
            m_VASquireVolume = new VolumeRef(PlayerPrefs.GetFloat(GameData.PLAYER_PREFS_VERSION + "SquireVolume", 1.0f))
           );
        voVolumes.Add(VACharas.Hugh.ToString().ToUpper(),
            m_VAHughVolume = new VolumeRef(PlayerPrefs.GetFloat(GameData.PLAYER_PREFS_VERSION + "HughVolume", 1.0f))
           );
        voVolumes.Add(VACharas.Others.ToString().ToUpper(),
            m_VAOthersVolume = new VolumeRef(PlayerPrefs.GetFloat(GameData.PLAYER_PREFS_VERSION + "OthersVolume", 1.0f))
           );
    }

    public void LoadAudioSettings()
    {
    }

    public void LoadBGMSettings()
    {

    }

    public void LoadSFXSettings()
    {

    }

    public void LoadVASettings()
    {

    }

    /// <summary>
    /// Goes through the normal fading BGM path by asset name.
    /// </summary>
    public void PlayMainTheme()
    {
        PlayBGM("BGMSquireTheme");
    }
    
    /// <summary>
    /// False before the first PlayVoice, because the voice source is only created there.
    /// </summary>
    public bool isVoicePlaying()
    {
        if (VoiceSource == null)
        {
            return false;
        }

        return VoiceSource.isPlaying;
    }

    public AudioSource GetBGMSource()
    {
        return m_BGMSource;
    }

    /// <summary>
    /// A pending fade-out from StopBGM is cancelled first so it cannot stop the new track; if the
    /// same clip name is already playing, nothing restarts; otherwise any running transition is
    /// replaced by a new one.
    /// </summary>
    public void PlayBGM(string audioName, bool fadeOut = true, bool fadeIn = true)
    {
        if (stopBGMEnumerator != null)
        {
            StopCoroutine(stopBGMEnumerator);
        }

        // Clips are compared by name only.
        if (m_BGMSource != null && m_BGMSource.clip != null && m_BGMSource.clip.name == audioName && m_BGMSource.isPlaying)
        {
            return;
        }

        if (playBGMEnumerator != null)
        {
            StopCoroutine(playBGMEnumerator);
        }

        playBGMEnumerator = PlayBGMTransition(audioName, fadeOut, fadeIn);
        StartCoroutine(playBGMEnumerator);
    }

    /// <summary>
    /// Same flow as the string overload, but the given clip is passed through so no asset lookup
    /// happens; the empty name only appears in the failure log.
    /// </summary>
    public void PlayBGM(AudioClip clip, bool fadeOut = true, bool fadeIn = true)
    {
		if (stopBGMEnumerator != null)
		{
			StopCoroutine(stopBGMEnumerator);
		}

		if (m_BGMSource != null && m_BGMSource.clip != null && m_BGMSource.clip.name == clip.name && m_BGMSource.isPlaying)
		{
			return;
		}

		if (playBGMEnumerator != null)
		{
			StopCoroutine(playBGMEnumerator);
		}

		playBGMEnumerator = PlayBGMTransition("", fadeOut, fadeIn, clip);
		StartCoroutine(playBGMEnumerator);
    }

    /// <summary>
    /// The clip is the argument or, when that is null, a SOUND_ASSETS asset found by name. The old
    /// track fades out and stops, then the new clip starts looping at BGMVolume and may fade in.
    /// These defaults differ from the public overloads, which always pass both flags.
    /// </summary>
    private IEnumerator PlayBGMTransition(string audioName, bool fadeOut = true, bool fadeIn = false, AudioClip clip = null)
    {
        AudioClip soundClip;
        if (clip != null)
        {
            soundClip = clip;
        }

        else
        {
            soundClip = AssetService.Instance.GetRegularAsset<AudioClip>(AssetBundleConstants.SOUND_ASSETS, audioName);
        }

        // Progress rises by deltaTime*2 each frame, so at 60 fps the fade takes about 30 frames;
        // Mathf.Lerp clamps progress at 1, so the last frame lands exactly on 0.
        if (fadeOut && m_BGMSource != null && m_BGMSource.isPlaying && m_BGMSource.volume > 0)
        {
            float time = 0.0f;
            float volume = m_BGMSource.volume;
            while (time < 1.0f)
            {
                time += Time.deltaTime * SOUND_FADE_SPEED;
                m_BGMSource.volume = Mathf.Lerp(volume, 0, time);
                yield return null;
            }
        }

        if (m_BGMSource != null)
        {
            // The old track is stopped even when the new clip failed to load, so no BGM plays
            // afterwards in that case.
            m_BGMSource.Stop();
        }

        if (soundClip != null)
        {
            if (m_BGMSource == null)
            {
                m_BGMSource = gameObject.AddComponent<AudioSource>();
            }

            // Set to loop at the full effective BGM level; the fade-in below then overrides the
            // volume frame by frame.
            ConfigureAudioSource(m_BGMSource, true, BGMVolume);

            // A new clip is assigned only when the name differs; both branches call Play, which
            // starts the stopped source from the beginning.
            if (m_BGMSource.clip == null || soundClip.name != m_BGMSource.clip.name)
            {
                m_BGMSource.clip = soundClip;
                m_BGMSource.Play();
            }

            else
            {
                m_BGMSource.Play();
            }

            // BGMVolume is read again each frame, so a level change during the fade is followed,
            // and the final assignment pins the exact level.
            if (fadeIn)
            {
                m_BGMSource.volume = 0.0f;
                float volume = 0.0f;
                while (volume < 1.0f)
                {
                    volume += Time.deltaTime * SOUND_FADE_SPEED;
                    m_BGMSource.volume = Mathf.Lerp(0.0f, BGMVolume, volume);
                    yield return null;
                }

                m_BGMSource.volume = BGMVolume;
            }
        }

        else
        {
            // Reached only when no clip was given and the asset lookup returned null.
            Debug.LogError("Failed to play BGM: " + audioName);
        }

        yield return null;
    }

    /// <summary>
    /// With fadeOut the volume ramps to 0 over about 0.5 s and the pause happens in the callback,
    /// so the volume stays at 0 until ResumeBGM sets it again. Nothing happens when BGM is not
    /// playing.
    /// </summary>
    public void PauseBGM(bool fadeOut = false)
    {
        if (m_BGMSource != null && m_BGMSource.isPlaying)
        {
            if (fadeOut)
            {
                if (fadeEnumerator != null)
                {
                    StopCoroutine(fadeEnumerator);
                }

                fadeEnumerator = FadeAudioSource(m_BGMSource, 0.0f, 1.0f, SOUND_FADE_SPEED, delegate (object[] param)
                {
                    m_BGMSource.Pause();
                });

                StartCoroutine(fadeEnumerator);
            }

            else
            {
                m_BGMSource.Pause();
            }
        }
    }

    /// <summary>
    /// Play continues a paused source from where it paused. The level is always set back to
    /// BGMVolume, either at once or by a fade from the current level, e.g. from 0 after a faded
    /// pause. Stopping fadeEnumerator first also cancels a faded pause still in progress, so its
    /// Pause callback never runs.
    /// </summary>
    public void ResumeBGM(bool fadeIn = false)
    {
        if (m_BGMSource != null && m_BGMSource.clip != null)
        {
            m_BGMSource.Play();

            if (fadeIn)
            {
                if (fadeEnumerator != null)
                {
                    StopCoroutine(fadeEnumerator);
                }

                fadeEnumerator = FadeAudioSource(m_BGMSource, BGMVolume, 1.0f, SOUND_FADE_SPEED);

                StartCoroutine(fadeEnumerator);
            }

            else
            {
                m_BGMSource.volume = BGMVolume;
            }
        }
    }

    /// <summary>
    /// Moves the volume from its current level to targetVolume while progress grows by
    /// deltaTime*speed up to time; with time 1 and speed 2 that is about 0.5 s. Lerp clamps at 1,
    /// so a time above 1 only holds the target longer. With speed 0 or less, or a negative time,
    /// nothing happens and the callback is not run; it is also skipped when the coroutine is
    /// stopped early.
    /// </summary>
    private IEnumerator FadeAudioSource(AudioSource audioSource, float targetVolume, float time, float speed, BELRENEXAction callback = null)
    {
        if (speed > 0.0f && time >= 0.0f)
        {
            float currentTime = 0.0f;
            float startingVolume = audioSource.volume;
            while (currentTime < time)
            {
                currentTime += Time.deltaTime * speed;
                audioSource.volume = Mathf.Lerp(startingVolume, targetVolume, currentTime);
                yield return null;
            }

            if (callback != null)
            {
                callback();
            }
        }
    }

    /// <summary>
    /// A running play transition is cancelled first so it cannot start a track after this stop.
    /// Both paths clear the clip, which makes ResumeBGM do nothing and lets the next PlayBGM with
    /// the same name start again.
    /// </summary>
    public void StopBGM(bool fade = false)
    {
        if (playBGMEnumerator != null)
        {
            StopCoroutine(playBGMEnumerator);
        }

        if (fade)
        {
            if (stopBGMEnumerator != null)
            {
                StopCoroutine(stopBGMEnumerator);
            }

            stopBGMEnumerator = StopBGMTransition();
            StartCoroutine(stopBGMEnumerator);
        }

        else
        {
            if (m_BGMSource != null)
            {
                m_BGMSource.Stop();
                m_BGMSource.clip = null;
            }
        }
    }

    private IEnumerator StopBGMTransition()
    {
        // A source that is silent or not playing skips the fade and is stopped on the first step.
        if (m_BGMSource != null && m_BGMSource.isPlaying && m_BGMSource.volume > 0)
        {
            float time = 0.0f;
            float volume = m_BGMSource.volume;
            while (time < 1.0f)
            {
                time += Time.deltaTime * SOUND_FADE_SPEED;
                m_BGMSource.volume = Mathf.Lerp(volume, 0, time);
                yield return new WaitForEndOfFrame();
            }
        }

        if (m_BGMSource != null)
        {
            m_BGMSource.Stop();
            m_BGMSource.clip = null;
        }
    }

    /// <summary>
    /// With playConcurrently false, a non-looping source already using this clip name blocks the
    /// call and null is returned. The clip is looked up in SOUND_ASSETS, then in VOICE_ASSETS. Each
    /// play adds its own AudioSource component, which CheckingAudioFlow removes and destroys once
    /// playback ends, so a returned source can be destroyed later.
    /// </summary>
    public AudioSource PlaySFX(string audioName, bool playConcurrently = true)
    {
        if (!playConcurrently && HasAudioSource(audioName, false))
        {
            return null;
        }

        AudioClip soundClip = AssetService.Instance.GetRegularAsset<AudioClip>(AssetBundleConstants.SOUND_ASSETS, audioName);

        if (soundClip == null)
        {
            soundClip = AssetService.Instance.GetRegularAsset<AudioClip>(AssetBundleConstants.VOICE_ASSETS, audioName);
        }

        if (soundClip != null)
        {
            AudioSource newSource = gameObject.AddComponent<AudioSource>();
            newSource.clip = soundClip;
            ConfigureAudioSource(newSource, false, SFXVolume);
            newSource.Play();
            m_SfxSources.Add(newSource);
            StartCoroutine(CheckingAudioFlow(newSource));

            return newSource;
        }

        else
        {
            Debug.Log("Failed to play SFX: " + audioName);
        }

        return null;
    }

    /// <summary>
    /// Keeps at most one looping source per clip name; a repeat call returns at once. There is no
    /// watcher, unlike PlaySFX, so the source lives until a stop call, StopAllSounds or
    /// CleanUpAudioSources removes it. Only SOUND_ASSETS is searched, and a missing clip is skipped
    /// without a log.
    /// </summary>
    public void PlayLoopingSound(string audioName)
    {
        if (HasAudioSource(audioName, true))
        {
            return;
        }

        AudioClip soundClip = AssetService.Instance.GetRegularAsset<AudioClip>(AssetBundleConstants.SOUND_ASSETS, audioName);

        if (soundClip != null)
        {
            AudioSource newSource = gameObject.AddComponent<AudioSource>();
            newSource.clip = soundClip;
            ConfigureAudioSource(newSource, false, SFXVolume);
            // Set after ConfigureAudioSource, which writes loop = false for this call.
            newSource.loop = true;
            newSource.Play();
            m_SfxSources.Add(newSource);
        }
    }

    public void StopLoopingSound(string audioName)
    {
        //Find the right source
        for (int i = 0; i < m_SfxSources.Count; i++)
        {
            // Only the first matching looping source is stopped; the break right after the removal
            // means no shifted index is read.
            if (m_SfxSources[i].loop && m_SfxSources[i].clip.name == audioName)
            {
                AudioSource source = m_SfxSources[i];
                source.Stop();
                m_SfxSources.Remove(source);
                Destroy(source);
                break;
            }
        }
    }

    public void StopAllLoopingSounds()
    {
        for (int i = 0; i < m_SfxSources.Count; i++)
        {
            if (m_SfxSources[i].loop)
            {
                AudioSource source = m_SfxSources[i];
                source.Stop();
                m_SfxSources.Remove(source);
                Destroy(source);
                // The removal shifts later items down one place, so the index steps back to check
                // the item now at i.
                --i;
            }
        }
    }

    /// <summary>
    /// Uses the main voice source, or the backlog one when fromBacklog is set, creating it on first
    /// use. The volume is VoiceVolume times a character factor from the clip name. Only one
    /// completion watcher runs, so a new voice stops the previous watcher and the previous callback
    /// is dropped.
    /// </summary>
    public void PlayVoice(AudioClip soundClip, BELRENEXAction callback = null, bool fromBacklog = false)
    {
        if (soundClip != null)
        {
            AudioSource soundSource = null;

            if (!fromBacklog)
            {
                if (m_VoiceSource == null)
                {
                    m_VoiceSource = gameObject.AddComponent<AudioSource>();
                }
                soundSource = m_VoiceSource;
            }

            else
            {
                if (m_BacklogVoiceSource == null)
                {
                    m_BacklogVoiceSource = gameObject.AddComponent<AudioSource>();
                }
                soundSource = m_BacklogVoiceSource;
            }

            var vol = VoiceVolume;//Your normal volume should be here on the left side of the multiply
            // The -1 value marks no character found. Example: "x_Amelie_01" splits into ["x",
            // "Amelie", "01"], the middle part becomes "AMELIE", and with master 0.8, voice 1.0
            // and an Amelie factor of 0.5 the source plays at 0.4. A name with no underscore or an
            // unknown part takes the Others factor.
            float? chVol = -1;
            string[] sp = soundClip.name.Split('_');
            if (sp.Length >= 2)
            {
                sp[1] = sp[1].ToUpper();
                if (voVolumes.ContainsKey(sp[1]))
                {
                    chVol = voVolumes[sp[1]].Value;
                }
            }
            if (chVol == -1)
            {
                chVol = voVolumes[VACharas.Others.ToString().ToUpper()].Value;
            }
            vol *= chVol.Value;
            ConfigureAudioSource(soundSource, false, vol);

            // Play starts the clip from the beginning in both branches.
            if (soundSource.clip == null || soundClip.name != soundSource.clip.name)
            {
                soundSource.clip = soundClip;
                soundSource.Play();
            }

            else
            {
                soundSource.Play();
            }

            if (voiceFlowChecker != null)
            {
                StopCoroutine(voiceFlowChecker);
            }

            // Voice sources are not in m_SfxSources, so the watcher only waits for playback to
            // end, then runs the callback without destroying the source.
            voiceFlowChecker = CheckingAudioFlow(soundSource, callback);
            StartCoroutine(voiceFlowChecker);
        }

        else
        {
            Debug.LogError("Sound file is null.");
        }
    }

    /// <summary>
    /// A missing clip reaches the null branch of the clip overload and logs an error there.
    /// </summary>
    public void PlayVoice(string audioBundle, string audiofile, BELRENEXAction callback = null, bool fromBacklog = false)
    {
        AudioClip clip = AssetService.Instance.GetRegularAsset<AudioClip>(audioBundle, audiofile);
        PlayVoice(clip, callback, fromBacklog);
    }

    /// <summary>
    /// Both voice sources stop but keep their clips; the running watcher then sees playback end and
    /// runs its pending callback.
    /// </summary>
    public void StopVoice()
    {
        if (m_VoiceSource != null)
        {
            m_VoiceSource.Stop();
        }

        if (m_BacklogVoiceSource != null)
        {
            m_BacklogVoiceSource.Stop();
        }
    }

    /// <summary>
    /// Works as a toggle: asking for the song already loaded in the BGM source stops it at once
    /// instead of replaying it. Otherwise any earlier song load is cancelled and a new one starts.
    /// </summary>
    public void PlaySong(string filename)
    {
        if (m_BGMSource != null && m_BGMSource.clip != null && m_BGMSource.clip.name == filename)
        {
            StopBGM();
            return;
        }
        if (currentSongCoroutine != null)
        {
            StopCoroutine(currentSongCoroutine);
        }

        currentSongCoroutine = PlaySongTask(filename);
        StartCoroutine(currentSongCoroutine);
    }

    /// <summary>
    /// Loads an .ogg file from a MusicRoom folder beside the data folder, then fades the current
    /// BGM out and the song in.
    /// </summary>
    private IEnumerator PlaySongTask(string filename, float volume = 1, float pitch = 1, int priority = 128)
    {
        GameObject soundObject = gameObject;
        string subMusicRoot = Application.dataPath;
        var fff = 1;
        fff = 1;
        // The loop rebuilds the path without its last segment. Example: dataPath
        // "C:/Game/Game_Data" splits into three parts, parts 0 and 1 join into "C:/Game", and the
        // url becomes "C:/Game/MusicRoom/OGG/<filename>.ogg".
        string[] sp = subMusicRoot.Split('/');
        subMusicRoot = "";
        for (int i = 0; i < (sp.Length - fff); i++)
        {
            subMusicRoot += sp[i];
            if (i < (sp.Length - fff - 1))
                subMusicRoot += "/";
        }

        subMusicRoot += "/MusicRoom";
        string url = subMusicRoot + "/OGG/" + filename + ".ogg";
        Debug.Log(url);
        if (Directory.Exists(subMusicRoot) && File.Exists(url))
        {
            Debug.LogError(url);
            WWW www = new WWW("file://" + url);
            while (!www.isDone)
            {
                Debug.Log("Loading Song: " + www.progress);
                yield return null;
            }

            var clip = www.GetAudioClip();
            // The name is set to the filename so the toggle check in PlaySong can recognise this
            // clip later.
            clip.name = filename;
            // Waits until decoding ends as loaded or failed before any source is touched.
            while (clip.loadState != AudioDataLoadState.Loaded && clip.loadState != AudioDataLoadState.Failed)
            {
                Debug.Log("clip.loadState: " + clip.loadState);
                yield return null;
            }
            www.Dispose();
            if (clip != null && clip.loadState == AudioDataLoadState.Loaded)
            {
                if (m_BGMSource == null)
                {
                    m_BGMSource = soundObject.AddComponent<AudioSource>();
                }

                {
                    // StopBGM(true) fades the old track out in about 0.5 s and clears its clip;
                    // the 2-second wait covers that fade before the new clip is assigned.
                    StopBGM(true);
                    yield return new WaitForSeconds(2.0f);

                    m_BGMSource.clip = clip;
                    m_BGMSource.Play();

                    // Fades in to volume times BGMVolume, e.g. 1 × 0.4 = 0.4, re-reading BGMVolume
                    // each frame.
                    if (volume >= 0)
                    {
                        float t = 0.0f;
                        while (t < 1.0f)
                        {
                            t += Time.deltaTime * SOUND_FADE_SPEED;
                            m_BGMSource.volume = Mathf.Lerp(0.0f, volume * BGMVolume, t);
                            yield return new WaitForEndOfFrame();
                        }
                    }
                }
            }

            else
            {
                Debug.LogError("[Warning]Service->playBGM: can't find sound " + filename + " from asset");
            }

            playBGMEnumerator = null;
        }
        else
        {
            Debug.Log("Directory or file does not Exist");
        }
    }

    /// <summary>
    /// BGM fades out, and every SFX source, looping or not, is destroyed and the list emptied.
    /// Their watchers then see a destroyed source, which Unity's null check reports as null, and
    /// end. Voices are left to StopVoice or the unload handler.
    /// </summary>
    public void StopAllSounds()
    {
        if (m_BGMSource != null)
        {
            StopBGM(true);
        }

        foreach (AudioSource source in m_SfxSources)
        {
            Destroy(source);
        }

        m_SfxSources.Clear();

    }

    /// <summary>
    /// Set while PauseAllSounds is in effect; CheckingAudioFlow reads it so paused one-shot SFX,
    /// whose isPlaying is false, are not taken as finished and destroyed.
    /// </summary>
    bool isAllPaused;
    IEnumerator currentSongCoroutine;

    /// <summary>
    /// Voice sources are not paused here.
    /// </summary>
    public void PauseAllSounds()
    {
        if (m_BGMSource != null)
        {
            m_BGMSource.Pause();
        }

        foreach (AudioSource source in m_SfxSources)
        {
            source.Pause();
        }
        isAllPaused = true;
    }

    /// <summary>
    /// Play resumes each paused source from its position; the flag is cleared even when nothing was
    /// paused.
    /// </summary>
    public void ResumeAllSounds()
    {
        if (isAllPaused)
        {
            if (m_BGMSource != null)
            {
                m_BGMSource.Play();
            }

            foreach (AudioSource source in m_SfxSources)
            {
                source.Play();
            }
        }
        isAllPaused = false;
    }

    //Volume
    public void OnMasterVolumeChanged(float param)
    {
        // Master is stored first, then each stored channel level is reapplied so live sources get
        // the new product, e.g. master 0.5 with BGM 0.8 sets the BGM source to 0.4.
        m_MasterVolume = param;
        OnBGMVolumeChanged(m_BGMVolume);
        OnSFXVolumeChanged(m_SFXVolume);
        OnVoiceVolumeChanged(m_VoiceVolume);
    }

    /// <summary>
    /// The live BGM source gets param times master at once; the raw level is stored for later
    /// products.
    /// </summary>
    public void OnBGMVolumeChanged(float param)
    {
        if (m_BGMSource != null)
        {
            m_BGMSource.volume = param * MasterVolume;
        }
        m_BGMVolume = param;
    }

    /// <summary>
    /// Looping and one-shot SFX are both updated to param times master.
    /// </summary>
    public void OnSFXVolumeChanged(float param)
    {
        foreach (AudioSource source in m_SfxSources)
        {
            if (source != m_BGMSource)
            {
                source.volume = param * MasterVolume;
            }
        }
        m_SFXVolume = param;
    }

    /// <summary>
    /// Only the main voice source is updated, using the factor for the character in its current
    /// clip name.
    /// </summary>
    public void OnVoiceVolumeChanged(float param)
    {
        if (m_VoiceSource != null)
        {
            m_VoiceSource.volume = param * MasterVolume * (m_VoiceSource.clip != null ? GetCharacterVolumeFactor(m_VoiceSource.clip.name) : 1.0f);
        }
        m_VoiceVolume = param;
    }

    /// <summary>
    /// Same lookup as PlayVoice: the second underscore-separated part, upper-cased, or the Others
    /// factor when the name has fewer than two parts or no match.
    /// </summary>
    private float GetCharacterVolumeFactor(string clipName)
    {
        string[] sp = clipName.Split('_');
        if (sp.Length >= 2 && voVolumes.ContainsKey(sp[1].ToUpper()))
        {
            return voVolumes[sp[1].ToUpper()].Value;
        }
        return voVolumes[VACharas.Others.ToString().ToUpper()].Value;
    }
    //\CHARACTER VOLUMES
    public void OnAmelieVolumeChanged(float param)
    {
        // These setters only change the shared VolumeRef; a voice already playing keeps its level
        // until the next PlayVoice or OnVoiceVolumeChanged.
        m_VAAmelieVolume.Value = param;
    }
    public void OnBeatriceVolumeChanged(float param)
    {
        m_VABeatriceVolume.Value = param;
    }
    public void OnGiselleVolumeChanged(float param)
    {
        m_VAGiselleVolume.Value = param;
    }
    public void OnKamalaVolumeChanged(float param)
    {
        m_VAKamalaVolume.Value = param;
    }
    public void OnVelVolumeChanged(float param)
    {
        m_VAVelVolume.Value = param;
    }
    public void OnSquireVolumeChanged(float param)
    {
        m_VASquireVolume.Value = param;
    }
    public void OnHughVolumeChanged(float param)
    {
        m_VAHughVolume.Value = param;
    }
    public void OnOthersVolumeChanged(float param)
    {
        m_VAOthersVolume.Value = param;
    }
    /// <summary>
    /// Matches both name and loop flag, so a looping copy does not block a one-shot of the same
    /// clip, nor the reverse.
    /// </summary>
    private bool HasAudioSource(string audioName, bool isLooping)
    {
        foreach (AudioSource source in m_SfxSources)
        {
            if (source.clip.name == audioName && source.loop == isLooping)

            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Every call also resets pitch and priority, so a reused source loses any earlier settings; a
    /// null source is ignored.
    /// </summary>
    public void ConfigureAudioSource(AudioSource audioSource, bool isLooping = false, float volume = 1, float pitch = 1, int priority = 128)
    {
        if (audioSource != null)
        {
            audioSource.volume = volume;
            audioSource.pitch = pitch;
            audioSource.loop = isLooping;
            audioSource.priority = priority;
        }
    }

    /// <summary>
    /// The result also includes the BGM and voice sources, since all are components on this
    /// GameObject.
    /// </summary>
    private AudioSource[] GetAllAudioComponents()
    {
        return GetComponents<AudioSource>();
    }

    /// <summary>
    /// Polls once per frame until the source stops playing or is destroyed, while paused SFX are
    /// held by isAllPaused. Then a source still in the SFX list is removed and destroyed, and the
    /// callback runs.
    /// </summary>
    private IEnumerator CheckingAudioFlow(AudioSource audioSource, BELRENEXAction callback = null)
    {
        if (audioSource == null)
        {
            yield break;
        }

        while (audioSource != null && (audioSource.isPlaying || (isAllPaused && m_SfxSources.Contains(audioSource))))
        {
            yield return null;
        }

        if (m_SfxSources.Contains(audioSource))
        {
            m_SfxSources.Remove(audioSource);
            Destroy(audioSource);
        }

        if (callback != null)
        {
            callback();
        }
    }

    void StopAllVoiceSources()
    {
        if (VoiceSource != null)
        {
            VoiceSource.Stop();
        }

        if (BacklogVoiceSource != null)
        {
            BacklogVoiceSource.Stop();
        }
    }

    /// <summary>
    /// Fades over about 0.5 s, ending early if the source is destroyed, then removes and destroys
    /// the source only if it belongs to the SFX list; any other source is left at zero volume.
    /// </summary>
    private IEnumerator FadeOutAudio(AudioSource audioSource)
    {
        if (audioSource == null)
        {
            yield break;
        }

        if (audioSource && audioSource.isPlaying && audioSource.volume > 0)
        {
            float time = 0.0f;
            float volume = audioSource.volume;

            while (audioSource != null && time < 1.0f)
            {
                time += Time.deltaTime * SOUND_FADE_SPEED;
                audioSource.volume = Mathf.Lerp(volume, 0, time);
                yield return new WaitForEndOfFrame();
            }
        }

        if (m_SfxSources.Contains(audioSource))
        {
            m_SfxSources.Remove(audioSource);
            Destroy(audioSource);
        }
    }

    /// <summary>
    /// Skips the stop-all on the next scene unload only.
    /// </summary>
    public void DontStopSoundOnUnload()
    {
        willStopSoundOnUnload = false;
    }

    /// <summary>
    /// Reapplies the current effective levels to SFX and BGM; voice sources are not touched.
    /// </summary>
    public void UpdateSourceVolumes()
    {
        foreach (AudioSource source in m_SfxSources)
        {
            source.volume = SFXVolume;
        }

        if (m_BGMSource != null)
        {
            m_BGMSource.volume = BGMVolume;
        }
    }

    /// <summary>
    /// Destroys the SFX, BGM and main voice components and nulls the fields, so later play calls
    /// create fresh sources lazily. A running voice watcher then sees the destroyed source and
    /// still runs its callback.
    /// </summary>
    public void CleanUpAudioSources()
    {
        foreach (AudioSource source in m_SfxSources)
        {
            Destroy(source);
        }

        m_SfxSources.Clear();

        Destroy(m_BGMSource);
        m_BGMSource = null;

        Destroy(m_VoiceSource);
        m_VoiceSource = null;
    }
}
