/*
 * Re-applies saved achievements once Steam is ready; non-Steam builds finish at Start, and Steam
 * builds poll in Update until SteamManager and the game data both exist.
 */
using UnityEngine;

public class SteamInitializedCallbacks : MonoBehaviour {

    /// <summary>
    /// Static, so every instance in the session shares the finished state.
    /// </summary>
    public static bool FINISHED = false; 

	// Use this for initialization
	void Start () {
		if(!GameData.isBuildType(BUILD_TYPE_ENUM.STEAM))
			FINISHED = true;
	}
	
	// Update is called once per frame
	void Update () {

        if (FINISHED)
            return;

        if(SteamManager.Initialized && GameUtility.GetGameData() != null)
        {
            GameUtility.GetGameData().ReUnlockAllUnlockedAchivements();
            FINISHED = true;
        }
	
	}
}
