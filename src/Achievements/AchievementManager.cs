/*
 * Keeps a serialized list of achievements and looks them up by list position. GetAchievement
 * returns null for any index outside the list, so the id it takes is a position in the list, not
 * the achievement's own Id.
 */
using System.Collections.Generic;
using UnityEngine;


namespace Achievements
{
    [System.Serializable]
    public class AchievementManager
    {
        [SerializeField]
        private List<AchievementObject> _achievementList = new List<AchievementObject>();
        public List<AchievementObject> AchievementList => _achievementList;

        [SerializeField]
        private TextAsset _achievementData;

        [SerializeField]
        private string _iconsBundle;

        public AchievementObject GetAchievement(int id)
        {
            AchievementObject tempAchievement = null;
            if(id >= 0 && id < AchievementList.Count)
            {
               tempAchievement = AchievementList[id]; 
            }
            return tempAchievement;
        }

        public void ParseAchievementData()
        {
            // Text of length 0 or 1 counts as empty and only logs the warning.
            if (_achievementData != null && _achievementData.text.Length > 1)
            {
               
            }
            else
            {
               Debug.LogWarning("No / Empty Achievement Data found");
            }
        }
    }

}
