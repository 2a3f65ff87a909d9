/*
 * A command parsed under the key "bgaction" plays an animation on every SpineBGManager below the
 * current animated background. It then continues the flow at once, without waiting for the
 * animation.
 */
using UnityEngine;
using Fungus;

[BELRENEXExtensionParseCallAttribute("bgaction", typeof(BGActionCommandVariables))]
[CommandInfo("VN Manager", "BG Action", "BG action to play")]
public class BGActionCommand : Command
{
    public string animationName = "";
	public int animationIndex = -1;
	public bool willLoop = true;
    public int animationLayer = 0;
	
	public override void OnEnter ()
	{
		// All three managers must exist, or nothing plays and nothing is logged; Continue still
		// runs either way.
		if(SplitBackgroundManager.Instance != null && BackgroundManager.Instance != null && BackgroundManager.Instance.currentAnimatedBG != null)
		{
			SpineBGManager[] managers = BackgroundManager.Instance.currentAnimatedBG.GetComponentsInChildren<SpineBGManager>();
			
			if(managers != null && managers.Length > 0)
			{
				PlayAnimation(managers);
			}
			else
			{
				Debug.LogError("No split background / no spine BG managers found");
			}
		}

		Continue();
	}

    void PlayAnimation(SpineBGManager[] spineBGManagers)
    {
        for(int i = 0; i < spineBGManagers.Length; i++)
        {
            // An index other than -1 takes priority over the name. Only the name path marks the
            // animation as unlocked in the gallery.
            if (animationIndex != -1)
            {
                spineBGManagers[i].PlayAnimation(animationIndex, willLoop, animationLayer);
            }
            else if (!string.IsNullOrEmpty(animationName))
            {
                spineBGManagers[i].PlayAnimation(animationName, willLoop, animationLayer);
                GameData gameData = GameUtility.GetGameData();
                gameData.setGalleryUnlocked(animationName);
            }
            else
            {
                Debug.LogError ("Both animation identifiers are invalid waht?");
            }
        }
    }
    public override void SetConfig(CommandVariableBase config)
    {
        SetConfig (config as BGActionCommandVariables);
    }

    public void SetConfig(BGActionCommandVariables config)
    {
        // Copies the parsed values straight across. An AnimationIndex of -1 from the config makes
        // the command fall back to AnimationName.
        animationName = config.AnimationName;
        animationIndex = config.AnimationIndex;
        willLoop = config.Loop;
        animationLayer = config.AnimationLayer;
    }
}
