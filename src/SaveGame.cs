/*
 * Saves the game into the current slot. Each data container's dictionary is copied onto the
 * GamePlayer, the slot metadata from LEDataContainerManager goes to game data, and then the game
 * state manager writes the slot. The copy must come first so that the write includes current
 * values.
 */
using UnityEngine;

public class SaveGame : BELRENEXSingletonBase<SaveGame>
{
    protected override void OnEnable()
    {
        base.OnEnable();
    }

    public void SaveGameOnNewDay()
    {
        // When no GamePlayer exists, SetupSaveData only logs an error, and the two writes below
        // still run.
        SetupSaveData();
        GameUtility.GetGameData().SetSaveData(DataContainerManagerBase<LEDataContainerManager>.Instance.SaveSlot, DataContainerManagerBase<LEDataContainerManager>.Instance.SaveDataContainer.ToDict());
        GameUtility.GetGameStateManager().saveData(DataContainerManagerBase<LEDataContainerManager>.Instance.SaveSlot);
        Debug.Log("Game Saved");
    }

    private void SetupSaveData()
    {
        GamePlayer t_gp = GameUtility.GetGamePlayer();
        if (t_gp != null)
        {
            t_gp.ShopsData = DataContainerBase<ShopsManager>.Instance.ToDict();
            t_gp.VNVariableData = DataContainerBase<VNDataManager>.Instance.ToDict();
            t_gp.FarmableItemData = DataContainerBase<FarmableItemDataContainer>.Instance.ToDict();
            t_gp.DateData = DataContainerBase<TimeDataContainer>.Instance.ToDict();
            t_gp.InventoryData = DataContainerBase<InventoryDataContainer>.Instance.ToDict();
            t_gp.MCData = DataContainerBase<PlayerDataContainer>.Instance.ToDict();
            t_gp.RelationshipData = DataContainerBase<GirlsDataContainer>.Instance.ToDict();
            t_gp.CalendarData = DataContainerBase<CalendarDataContainer>.Instance.ToDict();
            // The difficulty enum is stored as its integer value.
            t_gp.Difficulty = (int)DataContainerManagerBase<LEDataContainerManager>.Instance.CurrentDifficulty;
            t_gp.FirstSaveVer = DataContainerManagerBase<LEDataContainerManager>.Instance.GameSaveVer;
        }
        else
        {
            Debug.LogError("Game player is null");
        }
    }
}
