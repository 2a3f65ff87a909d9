using Achievements;
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using UnityEngine;

public class AchievementDataContainer : DataContainerBase<AchievementDataContainer>, IDataContainer
{
    List<int> unlockedAchievements = new List<int>();

    [SerializeField] AchievementManager _achievementManager;
    #region implementation
    public override void Init(IDataContainerManager parent)
    {
        _achievementManager.ParseAchievementData();
        base.Init(parent);
    }


    #endregion
}
