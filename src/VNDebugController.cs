/*
 * Supplies debug overlay text during visual-novel scenes. It covers player stats, the scene name
 * to load, locations, relationships, the background, audio clips, on-screen split characters, the
 * Fungus blocks currently executing, and saved VN variables. Each property rebuilds its string
 * when read, so the overlay reflects live state. The accessors at the end look up managers and
 * containers through their static instances, cache each one once found, and retry while a lookup
 * still returns null. Of these accessors, only vnManager is private.
 */
using System.Collections.Generic;
using UnityEngine;
using Fungus;

public class VNDebugController : FennoFen.DebugObject
{
    [FennoFen.DebugProperty]
    public string PlayerStats
    {
        get
        {
            string result = "";

            // A missing container replaces the stat block with one fallback line.
            if (playerData == null)
            {
                result = "No player data found (Wat)";
            }
            else
            {
                result += "Name: " + playerData.MCData.CharacterName + "\n";
                // Each stat shows level/max level (current exp/required exp).
                result += "Str: " + playerData.MCData.StrengthStat.Level + "/" + playerData.MCData.StrengthStat.MaxLevel + " (" + playerData.MCData.StrengthStat.CurrentExp + "/" + playerData.MCData.StrengthStat.RequiredExp + ")\n";
                result += "Int: " + playerData.MCData.IntelligenceStat.Level + "/" + playerData.MCData.IntelligenceStat.MaxLevel + " (" + playerData.MCData.IntelligenceStat.CurrentExp + "/" + playerData.MCData.IntelligenceStat.RequiredExp + ")\n";
                result += "Cha: " + playerData.MCData.CharismaStat.Level + "/" + playerData.MCData.CharismaStat.MaxLevel + " (" + playerData.MCData.CharismaStat.CurrentExp + "/" + playerData.MCData.CharismaStat.RequiredExp + ")\n";
                result += "\nGold: " + playerData.Gold + "G\n";
            }
            

            return result;
        }
    }

    [FennoFen.DebugProperty]
    public string CurrentSceneName
    {
        get
        {
            // Returns early, so SceneToLoad is never read from a missing manager.
            if (vnDataManager == null)
            {
                return "VN Data Manager is null";
            }

            return "Current VN Scene: " + vnDataManager.SceneToLoad;
        }
    }

    [FennoFen.DebugProperty]
    public string CurrentLocation
    {
        get
        {
            string result = "";
            // With no player data, this panel is an empty string.
            if (playerData != null)
            {
               result += "Specific Location: " + playerData.LastPlayerSpecificLocation + "\n";
               result += "Town Location: " +playerData.LastPlayerTownLocation; 
            }

            return result;
        }
    }

    [FennoFen.DebugProperty]
    public string CurrentRelationships
    {
        get
        {
            string result = "";

            if (girlsDataContainer == null)
            {
                result += "No girls data container found";
            } else
            {
                result += "Relationship Data\n";
                for (int i=0;i<girlsDataContainer.GirlsList.Count;i++)
                {
                    // Every girl is listed as name: Arc highest arc=affection, with no met/not-met
                    // filter and no location.
                    result += girlsDataContainer.GirlsList[i].girlData.CharacterName + ": Arc " + girlsDataContainer.GirlsList[i].girlData.GetHighestArc() + "=" + girlsDataContainer.GirlsList[i].girlData.Affection + "\n";
                }
            }

            return result;
        }
    }

    [FennoFen.DebugProperty]
    public string CurrentBGName
    {
        get
        {
            string result = "";

            // The background name comes from BackgroundManager, and a missing manager gives a
            // fallback line.
            if (backgroundManager == null)
            {
                result = "No background manager found";
            }
            else
            {
                result = "Background: " + backgroundManager.CurrentBGName;
            }
            

            return result;
        }
    }

    [FennoFen.DebugProperty]
    public string CurrentSoundStuff
    {
        get
        {
            string result = "";

            if (soundService == null)
            {
                result = "No Sound service found";
            } else
            {
                // Each of the three audio sources is checked for both a missing source and a
                // missing clip before its clip name is read. Either gap prints a placeholder line
                // instead.
                if (soundService.BGMSource == null || soundService.BGMSource.clip == null)
                {
                    result += "BGM: Clip is null / not found\n";
                } else
                {
                    result += "BGM: " + soundService.BGMSource.clip.name + "\n";
                }

                if (soundService.VoiceSource == null || soundService.VoiceSource.clip == null)
                {
                    result += "Voice: Voice clip is null / not found\n";
                }
                else
                {
                    result += "Voice: " + soundService.VoiceSource.clip.name + "\n";
                }
                if (soundService.BacklogVoiceSource == null || soundService.BacklogVoiceSource.clip == null)
                {
                    result += "Backlog Voice: Voice clip is null / not found\n";
                }
                else
                {
                    result += "Backlog Voice: " + soundService.BacklogVoiceSource.clip.name + "\n";
                }
            }

            return result;
        }
    }

    [FennoFen.DebugProperty]
    public string CurrentCharacters
    {
        get
        {
            string result = "";

            // Lists every split character, whether shown or hidden. A null controller gives one
            // fallback line.
            if (splitCharacters != null)
            {
                result += "Current split characters used: " + splitCharacters.Characters.Count + "\n";
                for (int i=0;i<splitCharacters.Characters.Count;i++)
                {
                    result += "\t" + splitCharacters.Characters[i].NameText + ": ";
                    // Only characters with status SHOW print their expression; any other status
                    // prints HIDDEN.
                    if (splitCharacters.Characters[i].splitCharacterStatus == SplitCharacterStatuses.SHOW)
                    {
                        result +=  splitCharacters.Characters[i].CurrentExpression;
                        string[] emoteStrings = splitCharacters.Characters[i].EmoteStrings;
                        // Emotes follow the expression after a dash and are separated by commas,
                        // with none after the last one. For example, expression smile with emotes
                        // a and b prints "smile-a, b".
                        if (emoteStrings.Length > 0)
                        {
                            result += "-";
                            for (int j =0;j<emoteStrings.Length;j++)
                            {
                                result += emoteStrings[j];
                                if (j != emoteStrings.Length-1)
                                {
                                    result += ", ";
                                }
                            }
                        }
                    } else
                    {
                        result +="HIDDEN";
                    }
                    result += "\n";
                }
                
            } else
            {
                result += "No split characters found\n";
            }

            return result;
        }
    }


    [FennoFen.DebugProperty]
    public string CurrentCommandIndex
    {
        get
        {
    
            // CurrentVNScene is a Fungus Flowchart. Without the manager, or without a current
            // flowchart, a single message is returned.
            if (vnManager == null)
            {
                return "VN Manager is null";
            }
            Flowchart currentFlowChart = vnManager.CurrentVNScene;
    
            if (currentFlowChart != null)
            {
                string toReturn = "";
                // Get Executing Block and Command
                List<Block> myBlocks = currentFlowChart.GetExecutingBlocks();
                // GetExecutingBlocks returns the Fungus blocks running right now, and several can
                // run at once.
                toReturn += "Current Running Blocks: "+ myBlocks.Count +" (Block Name: Commmand :Index)\n";
                for (int i=0;i<myBlocks.Count;i++)
                {
                    // Takes the command's type name after the last dot, so a namespaced type such
                    // as Fungus.Say displays as Say.
                    string[] splitCommands = myBlocks[i].ActiveCommand.GetType().ToString().Split('.');
                    // CommandIndex is shown plus one, so the first command in a block reads as
                    // Index 1.
                    toReturn += "\t" + myBlocks[i].BlockName + ": "+ splitCommands[splitCommands.Length-1] +" Index "+ (myBlocks[i].ActiveCommand.CommandIndex+1)+"\n";
                }
           
               
                return toReturn;
            } else
            {
                return "No playing blocks found";
            }
        }
    }

    [FennoFen.DebugProperty]
    public string CurrentVariables
    {
        get
        {
            string result = "";
            if(vnDataManager == null)
            {
                result = "Cannot get VN vars (Wat)";
            }
            else
            {
               // VNData.Data holds the saved key/value pairs. An empty list prints "No variables
               // saved" instead of an empty header.
               List<VNKeyDataPair> vnData = vnDataManager.VNData.Data;
               if (vnData.Count == 0)
               {
                    result = "No variables saved";
               }
               else
               {
                    result += "Variables:\n";
                    for (int i = 0; i < vnData.Count; i++)
                    {
                        result += "\t" + vnData[i].Key + ": " + vnData[i].Data + "\n";
                    }
               }
            }


            return result;
        }
    }
    
    /// <summary>
    /// Cache behind the private vnManager accessor.
    /// </summary>
    private VNManager _vnManager;
    private VNManager vnManager
    {
        get
        {
            if (_vnManager == null)
            {
                // The manager is looked up only while the cache is null, so the first non-null
                // instance is kept for later reads.
                _vnManager = VNManager.Instance;
            }
            return _vnManager;
        }
    }

    private VNDataManager _vnDataManager;
    public VNDataManager vnDataManager
    {
        get
        {
            if (_vnDataManager == null)
            {
                // Data containers come from DataContainerBase, background and sound come from
                // BELRENEXSingletonBase, and the VN and split-character managers come from their
                // own static Instance.
                _vnDataManager = DataContainerBase<VNDataManager>.Instance;
            }
            return _vnDataManager;
        }
    }


    private GirlsDataContainer _girlsDataContainer;
    public GirlsDataContainer girlsDataContainer
    {
        get
        {
            if (_girlsDataContainer == null)
            {
                _girlsDataContainer = DataContainerBase<GirlsDataContainer>.Instance;
            }
            return _girlsDataContainer;
        }
    }

    private SplitCharacterController _splitCharacters;
    public SplitCharacterController splitCharacters
    {
        get
        {
            if (_splitCharacters == null)
            {
                // SplitCharacterController exposes its own static instance, which is read with the
                // same lazy caching.
                _splitCharacters = SplitCharacterController.Instance;
            }
            return _splitCharacters;
        }
    }

    private BackgroundManager _backgroundManager;
    public BackgroundManager backgroundManager
    {
        get
        {
            if (_backgroundManager == null)
            {
                _backgroundManager = BELRENEXSingletonBase<BackgroundManager>.Instance;
            }
            return _backgroundManager;
        }
    }

    private PlayerDataContainer _playerDataContainer;
    public PlayerDataContainer playerData
    {
        get
        {
            if (_playerDataContainer == null)
            {
                _playerDataContainer = DataContainerBase<PlayerDataContainer>.Instance;
            }
            return _playerDataContainer;
        }
    }

    private SoundService _soundService;
    public SoundService soundService
    {
        get
        {
            if (_soundService == null)
            {

                // Uses the same lazy pattern for the sound service that CurrentSoundStuff reads.
                _soundService = BELRENEXSingletonBase<SoundService>.Instance;
            }
            return _soundService;
        }
    }
}
