using UnityEngine;
using UnityEngine.UI;

public class TownBGManager : BELRENEXSingletonBase<TownBGManager>
{
    /// <summary>
    /// Background names are added here, their indices should relate to the enums from the TownController
    /// </summary>
    public string[] mapBGName;

    [SerializeField] private Image bgImage;
    
    private TownController townController;

    protected override void OnEnable()
    {
        base.OnEnable();
        if (townController == null)
        {
            townController = BELRENEXSingletonBase<TownController>.Instance;   
        }
    }

    #region TOWN MAP BACKGROUND

    public void AssignSprite(DayStatuses dayStatus)
    {
        if (mapBGName.Length > (int) dayStatus)
        {
            AssignSprite(mapBGName[(int)dayStatus]);
        }

        foreach (var mapNodeController in townController.MapLocations)
        {
            mapNodeController.GetComponent<TimedButtonObject>().LoadSprite(dayStatus);
        }
    }
    
    /// <summary>
    /// Assign background sprite asset based on DayStatuses
    /// It will asssign the sprite by name
    /// </summary>
    private void AssignSprite(string toAssign)
    {
        Sprite bgImg = BELRENEXSingletonBase<AssetService>
            .Instance.GetRegularAsset<Sprite>(AssetBundleConstants.BACKGROUNDS, toAssign); 

        if (bgImg != null)
        {
            bgImage.sprite = bgImg;
        }
    }

    public void UpdateTownBG()
    {
        AssignSprite(townController.CurrentDateTime.DayStatus);
    }

    public void RemoveSprite()
    {
        bgImage.sprite = null;
    }
    #endregion
}
