using UnityEngine;

public static partial class SceneBuilders
{
    /// <summary>The girls under GirlsDataContainer: Amy (FARMER), with what the VN scenes read of her (her name, a
    /// schedule, the variables she keeps). Stands until the town's builder gives the girls in full.</summary>
    private static void GirlsUnder(GameObject girls)
    {
        var amy = Child(girls, "Amy").AddComponent<GirlController>();
        Set(amy, "_GirlID", Girls.FARMER);
        amy.girlData.CharacterName = "Amelie";
        Set(amy, "_GameSchedules", new[] { new WeeklySchedule() });
        Set(amy, "variablesToKeepTxt", Resources.Load<TextAsset>("SceneData/AmyVariablesToKeep"));
    }
}
