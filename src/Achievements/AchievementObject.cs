/*
 * Serializable record of one achievement's name, id, description and icon name, filled by Unity
 * serialization and exposed through read-only properties.
 */
using UnityEngine;


namespace Achievements
{
	[System.Serializable]
	public class AchievementObject
	{
		[SerializeField]private string _name;
		[SerializeField]private int _id;
		[SerializeField]private string _description;
		[SerializeField]private string _achivementIcon;

		public int Id =>_id;
        public string AchievementName => _name;
        public string AchievementDescription => _description;
        public string AchievementIcon => _achivementIcon;

    }

}
