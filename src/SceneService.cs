/*
 * Moves the game between scenes, with optional fades and a loading screen, and runs queued
 * callbacks when a scene finishes loading. LoadScene and LoadSceneAsync record the target in
 * _nextScene and push callbacks onto per-scene stacks. They then either load at once or subscribe
 * to TransitionHandler's fade-out completion and load from that handler. Unity's sceneLoaded
 * callback updates _currentScene, clears _nextScene, drains the stack for the loaded scene and
 * raises OnSceneLoaded. Init seeds _currentScene from the active scene, and returnToSceneAction is
 * keyed on it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class SceneService : BELRENEXSingletonBase<SceneService>
{
    private string _currentScene;
    public string CurrentScene { get { return _currentScene; } }

    /// <summary>
    /// The fade-out callbacks read this later, so a second load request made before the fade ends
    /// replaces the scene they load.
    /// </summary>
    private string _nextScene;
    /// <summary>
    /// Passed to FadeOutScene, and reused by FadeOutScene_OnFadeInDone when the fade-out had to
    /// wait.
    /// </summary>
    private bool willFadeIn;
    /// <summary>
    /// Stored because LoadSceneAsync_OnFadeOutDone runs only after the fade and must still pass the
    /// caller's choice to the coroutine.
    /// </summary>
    private bool _closeLoadingScreenAtDone;

    public delegate void OnSceneLoadedHandler(Scene scene);
    public event OnSceneLoadedHandler OnSceneLoaded;

    /// <summary>
    /// Raised before any fade or load starts, with the requested scene and the scene that is active
    /// at call time.
    /// </summary>
    public delegate void OnSceneLoadingHandler(string sceneToLoad, string currentScene);
    public event OnSceneLoadingHandler OnSceneLoading;

    public delegate void OnSceneUnLoadedHandler(Scene scene);
    public event OnSceneUnLoadedHandler OnSceneUnloaded;

    public void Init()
    {
        _currentScene = SceneManager.GetActiveScene().name;
    }

    public Scene GetScene(string scene_name)
    {
        return SceneManager.GetSceneByName(scene_name);
    }

    protected override void OnEnable()
    {
        base.OnEnable();

        // Keeping this object across single-mode loads lets the action stacks and the scene
        // subscriptions survive the scene it was created in.
        DontDestroyOnLoad(this.gameObject);

        SceneManager.sceneLoaded += SceneManager_sceneLoaded;
        SceneManager.sceneUnloaded += SceneManager_sceneUnloaded;
    }

    protected void OnDisable()
    {
        // Pairs with the subscriptions in OnEnable, so a disabled instance receives no scene
        // callbacks.
        SceneManager.sceneLoaded -= SceneManager_sceneLoaded;
        SceneManager.sceneUnloaded -= SceneManager_sceneUnloaded;
    }

    /// <summary>
    /// Callbacks waiting per scene name; they run last-in first-out the next time a scene with that
    /// name loads, and then the entry is removed.
    /// </summary>
    Dictionary<string, Stack<System.Action>> actionStack = new Dictionary<string, Stack<System.Action>>();

    /// <summary>
    /// Creates the stack on first use of a name; duplicate actions are all kept, and each runs
    /// once.
    /// </summary>
    public void AddReturnAction(string scene_name, System.Action actionToAdd)
    {
        if (!actionStack.ContainsKey(scene_name) || actionStack.Count == 0)
        {
            actionStack.Add(scene_name, new Stack<System.Action>());
        }

        actionStack[scene_name].Push(actionToAdd);
    }

    /// <summary>
    /// Pops until the stack is empty before removing the key, so an action that pushes onto this
    /// same scene's stack while running is drained in the same pass.
    /// </summary>
    public void RunThroughSceneActionStack(string scene_name)
    {
        if ( actionStack.ContainsKey(scene_name) )
        {
            while (actionStack[scene_name].Count > 0)
            {
                actionStack[scene_name].Pop().Invoke();
            }

            actionStack.Remove(scene_name);
        }
    }

    /// <summary>
    /// Example: with afterLoadAction A and fadeIn true, A is pushed and then the fade-in closure F.
    /// When the scene loads, F pops first and starts the fade-in, then A runs. returnToSceneAction
    /// is queued under the scene that is current at call time and runs only when that scene loads
    /// again.
    /// </summary>
    public void LoadScene(string scene_name,  System.Action afterLoadAction = null, System.Action returnToSceneAction = null, bool fadeOut = true, bool fadeIn = true, float specifiedFadeOutTime = 0, float specifiedFadeInTime = 0)
    {
        _nextScene = scene_name;

        willFadeIn = fadeIn;

        if (afterLoadAction != null)
        {
            AddReturnAction(_nextScene, afterLoadAction);
        }

        if (returnToSceneAction != null)
        {
            AddReturnAction(_currentScene, returnToSceneAction);
        }

        if (willFadeIn)
        {
            AddReturnAction(_nextScene, () =>
            {
                if (TransitionHandler.Instance != null)
                {
                    TransitionHandler.Instance.FadeInScene(false, specifiedFadeInTime);
                }
            });
        }

        if (OnSceneLoading != null)
        {
            OnSceneLoading.Invoke(scene_name, SceneManager.GetActiveScene().name);
        }

        // With a TransitionHandler present, the load is deferred to LoadScene_OnFadeOutDone, and a
        // fade-out requested while a transition runs waits for its fade-in to end. Without a
        // handler, or with fadeOut false, the scene loads synchronously here.
        if (fadeOut)
        {
            if (TransitionHandler.Instance != null)
            {
                TransitionHandler.Instance.OnFadeOutDone += LoadScene_OnFadeOutDone;

                if (!TransitionHandler.Instance.Transitioning)
                {
                    TransitionHandler.Instance.FadeOutScene(willFadeIn, specifiedFadeOutTime, 0);
                }
                else
                {
                    TransitionHandler.Instance.OnFadeInDone += FadeOutScene_OnFadeInDone;
                }
            }
            else
            {
                SceneManager.LoadScene(scene_name);
            }
        }
        else
        {
            SceneManager.LoadScene(scene_name);
        }

        // Cleared on every call, even when the actual load is still waiting for a fade.
        PopupService.Instance.PopupStack.Clear();
    }

    /// <summary>
    /// Same queuing and fade flow as LoadScene, but the load goes through the loading-screen
    /// coroutine, and the popup stack is cleared before the fade starts rather than at the end.
    /// </summary>
    public void LoadSceneAsync(string scene_name, System.Action afterLoadAction = null, System.Action returnToSceneAction = null, bool fadeOut = true, bool fadeIn = true, float specifiedFadeOutTime = 0, float specifiedFadeInTime = 0, bool closeLoadingScreenAtDone = true)
    {
        _nextScene = scene_name;

        willFadeIn = fadeIn;

        _closeLoadingScreenAtDone = closeLoadingScreenAtDone;

        if (afterLoadAction != null)
        {
            AddReturnAction(_nextScene, afterLoadAction);
        }

        if (returnToSceneAction != null)
        {
            AddReturnAction(_currentScene, returnToSceneAction);
        }

        if (willFadeIn)
        {
            AddReturnAction(_nextScene, () =>
            {
                if (TransitionHandler.Instance != null)
                {
                    TransitionHandler.Instance.FadeInScene(false, specifiedFadeInTime);
                }
            });
        }

        if (OnSceneLoading != null)
        {
            OnSceneLoading.Invoke(scene_name, SceneManager.GetActiveScene().name);
        }

        PopupService.Instance.PopupStack.Clear();

        Debug.LogError("Test 1");
        if (fadeOut)
        {
            if (TransitionHandler.Instance != null)
            {
                TransitionHandler.Instance.OnFadeOutDone += LoadSceneAsync_OnFadeOutDone;

                if (!TransitionHandler.Instance.Transitioning)
                {
                    TransitionHandler.Instance.FadeOutScene(willFadeIn, specifiedFadeOutTime, 0);
                }
                else
                {
                    TransitionHandler.Instance.OnFadeInDone += FadeOutScene_OnFadeInDone;
                }
            }
            else
            {
                StartCoroutine(LoadSceneAsync(scene_name, closeLoadingScreenAtDone));
            }
        }
        else
        {
            StartCoroutine(LoadSceneAsync(scene_name, closeLoadingScreenAtDone));
        }
    }

    /// <summary>
    /// Unity halts progress at 0.9 while allowSceneActivation is false, so the loop waits for that
    /// point before allowing activation. The loading screen is closed straight after, in the same
    /// frame, without waiting for activation to complete.
    /// </summary>
    IEnumerator LoadSceneAsync(string scene_name, bool closeLoadingScreenAtDone = true)
    {
        PopupService.Instance.ShowLoadingScreen();
        Debug.LogError("Test 2");
        AsyncOperation operation = SceneManager.LoadSceneAsync(scene_name);

        operation.allowSceneActivation = false;

        while (operation.progress < 0.9f)
        {
            yield return null;
        }

        operation.allowSceneActivation = true;

        if (closeLoadingScreenAtDone)
        {
            PopupService.Instance.CloseTopestPopup(false, true);
        }
    }

    /// <summary>
    /// Unsubscribes first so the handler fires once, then starts the waiting fade-out with zero for
    /// both timing arguments instead of the caller's fade-out time.
    /// </summary>
    void FadeOutScene_OnFadeInDone()
    {
        TransitionHandler.Instance.OnFadeInDone -= FadeOutScene_OnFadeInDone;
        TransitionHandler.Instance.FadeOutScene(willFadeIn, 0, 0);
    }

    /// <summary>
    /// Detaches itself so later fades don't trigger another load, then loads whatever _nextScene
    /// holds when the fade ends.
    /// </summary>
    void LoadScene_OnFadeOutDone()
    {
        TransitionHandler.Instance.OnFadeOutDone -= LoadScene_OnFadeOutDone;

        SceneManager.LoadScene(_nextScene);
    }

    void LoadSceneAsync_OnFadeOutDone()
    {
        TransitionHandler.Instance.OnFadeOutDone -= LoadSceneAsync_OnFadeOutDone;
        StartCoroutine(LoadSceneAsync(_nextScene, _closeLoadingScreenAtDone));
    }

    /// <summary>
    /// _currentScene and _nextScene are updated before the stack runs. Queued actions and
    /// OnSceneLoaded handlers therefore see the new scene as current, and any returnToSceneAction
    /// they register is keyed on it.
    /// </summary>
    void SceneManager_sceneLoaded(Scene arg0, LoadSceneMode arg1)
    {
        _currentScene = arg0.name;

        _nextScene = "";

        RunThroughSceneActionStack(arg0.name);

        if (OnSceneLoaded != null)
        {
            OnSceneLoaded.Invoke(arg0);
        }
    }

    void SceneManager_sceneUnloaded(Scene arg0)
    {
        if (OnSceneUnloaded != null)
        {
            OnSceneUnloaded.Invoke(arg0);
        }
    }

    public Scene GetSceneByIndex(int index)
    {
        return SceneManager.GetSceneByBuildIndex(index);
    }
}
