/*
 * Provides text for the main-menu debug overlay. One panel is empty, and the other reports Steam
 * state.
 */
using UnityEngine;

public class MainMenuDebugController : FennoFen.DebugObject
{
    [FennoFen.DebugProperty]
    public string Poi
    {
        get
        {
            string result = "";

            return result;
        }
    }

    #region SteamInfo
    [FennoFen.DebugProperty]
    public string IsSteamConnected
    {
        get
        {
            string result = "";

            // Only a newline is shown until ModService has recorded a debug string. After that,
            // the app ID is added only when SteamManager reports that it is initialized.
            if (!string.IsNullOrEmpty(BELRENEXSingletonBase<ModService>.Instance.debugString))
            {
                if (SteamManager.Initialized)
                {
                    result += "Steam Initialized " + SteamManager.Initialized.ToString();
                    result += "\nSteam ID " + Steamworks.SteamUtils.GetAppID().ToString();
                }

                result += "\nLast Steam Debug: " + BELRENEXSingletonBase<ModService>.Instance.debugString;
            }

            result += "\n";

            return result;
        }
    }
    #endregion
}
