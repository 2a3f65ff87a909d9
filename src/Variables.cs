/*
 * Turns game state into strings that dialogue scripts can read by name. Each class pairs a name in
 * its BELRENEXSpecialVariableCall attribute with a ProcessVariable override, and that override
 * returns either a number as text or a flag written as "0" or "1". The values come from shared
 * DataContainerBase singletons: player stats, the girls list and their affection, the current
 * in-game date and time, and the VNDataManager store of named booleans. LEExtraVariableHelper
 * holds the queries that several variables share, such as picking the main girl and the top sub
 * girl. The jealousy variables build on JealousyVarBase, and every ProcessVariable in that group
 * calls InitVariable before any of its checks.
 */
using UnityEngine;
public static class LEExtraVariableHelper
{
    /// <summary>
    /// These are the scene-1 flag names in VNDataManager. HasPlayedAnyOtherJealousy scans only this
    /// array, so adding a scene-1 entry here also makes that scene block the others.
    /// </summary>
    public static string [] Jealousy1 = { "jealousy_amy_scene1", "jealousy_beatrice_scene1","jealousy_giselle_scene1", "jealousy_vel_scene1", "jealousy_kamala_scene1-a","jealousy_kamala_scene1-b" };
    /// <summary>
    /// These are the scene-2 flag names, in the same girl order as Jealousy1. Only
    /// GetPlayedJealousy2 reads this array.
    /// </summary>
    public static string [] Jealousy2 = { "jealousy_amy_scene2", "jealousy_beatrice_scene2", "jealousy_giselle_scene2", "jealousy_vel_scene2", "jealousy_kamala_scene2-a", "jealousy_kamala_scene2-b" };
    /// <summary>
    /// Returns the name of a scene-1 flag that is set, or an empty string when none is set. The
    /// loop does not break, so if several flags are set the last one in array order wins. For
    /// example, with both the amy and vel flags set it returns "jealousy_vel_scene1".
    /// </summary>
    public static string GetPlayedJealousy1()
    {
        string ret = "";
        for(int i = 0; i < Jealousy1.Length; ++i)
        {
            if (DataContainerBase<VNDataManager>.Instance.GetBool(Jealousy1[i]))
            {
                ret = Jealousy1[i];
                
            }
        }
        return ret;
    }
    /// <summary>
    /// Works like GetPlayedJealousy1 but over Jealousy2. It returns "" when nothing is set, and
    /// otherwise the last set flag in array order.
    /// </summary>
    public static string GetPlayedJealousy2()
    {
        string ret = "";
        for (int i = 0; i < Jealousy2.Length; ++i)
        {
            if (DataContainerBase<VNDataManager>.Instance.GetBool(Jealousy2[i]))
            {
                ret = Jealousy2[i];

            }
        }
        return ret;
    }
    /// <summary>
    /// Returns true if any scene-1 flag other than toPlay is set. The flag named toPlay is skipped,
    /// so a scene that has already played does not block itself. Scene-2 flags are never consulted.
    /// </summary>
    public static bool HasPlayedAnyOtherJealousy(string toPlay)
    {
        bool played = false;
        for(int i = 0; i < Jealousy1.Length; ++i)
        {
            if (Jealousy1[i] != toPlay)
            {
                // played is overwritten on each candidate, and the break keeps the first true
                // value. If the loop ends without a break, the result is the value read for the
                // last non-skipped entry.
                played = DataContainerBase<VNDataManager>.Instance.GetBool(Jealousy1[i]);
                if (played)
                {
                    break;
                }
            }
        }
        return played;
    }
    /// <summary>
    /// Returns true as soon as any girl other than mainGrill has CanSubGrill set. Affection is not
    /// considered, so this can be true even when GetTopSubGrill would pick someone else.
    /// </summary>
    public static bool HasSubGrill(Girls mainGrill)
    {
        bool hasSubGrill = false;
        for (int i = 0; i < DataContainerBase<GirlsDataContainer>.Instance.GirlsList.Count; i++)
        {
            var grillController = DataContainerBase<GirlsDataContainer>.Instance.GirlsList[i];
            if (grillController.GirlID != mainGrill)
            {
                // The same overwrite-then-break pattern as HasPlayedAnyOtherJealousy is used here.
                // With an empty list, or a list holding only mainGrill, the result stays false.
                hasSubGrill = grillController.CanSubGrill;
                if (hasSubGrill)
                {
                    break;
                }
            }
        }
        return hasSubGrill;
    }
    /// <summary>
    /// Delegates to GirlsDataContainer.GetHighestGrill. Every jealousy and sub-girl check is
    /// measured against this girl.
    /// </summary>
    public static Girls GetMainGrill()
    {
        return DataContainerBase<GirlsDataContainer>.Instance.GetHighestGrill();
    }
    /// <summary>
    /// Picks the girl with the highest affection among those that are not the main girl and have
    /// CanSubGrill set. It returns Girls.NOTGIRL when no girl qualifies.
    /// </summary>
    public static Girls GetTopSubGrill()
    {
        Girls topGrill = GetMainGrill();
        Girls topSub = Girls.NOTGIRL;
        // Starting at 0 means a candidate with negative affection can never be chosen. A candidate
        // at exactly 0 can still win because the comparison is <=.
        float relationLevel = 0;
        for (int i = 0; i < DataContainerBase<GirlsDataContainer>.Instance.GirlsList.Count; i++)
        {
            var grillController = DataContainerBase<GirlsDataContainer>.Instance.GirlsList[i];
            if (grillController.GirlID != topGrill)
            {
                // Because the test is <= rather than <, a tie goes to the girl later in GirlsList.
                // For example, if two eligible girls both have 40 affection, the second one in the
                // list is returned.
                if ((relationLevel <= grillController.girlData.Affection) && grillController.CanSubGrill)
                {
                    relationLevel = grillController.girlData.Affection;
                    topSub = grillController.GirlID;
                }
            }
        }
        return topSub;
    }
}

#region StatsVariable
/// <summary>
/// The stat variables return the raw value from PlayerDataContainer, formatted with the default
/// ToString.
/// </summary>
[BELRENEXSpecialVariableCall("chaValue")]
public class ChaVariable : ExtraVariableBase
{
    public override string ProcessVariable()
    {
        return DataContainerBase<PlayerDataContainer>.Instance.ChaValue.ToString();
    }
}
[BELRENEXSpecialVariableCall("strValue")]
public class StrVariable : ExtraVariableBase
{
    public override string ProcessVariable()
    {
        return DataContainerBase<PlayerDataContainer>.Instance.StrValue.ToString();
    }
}
[BELRENEXSpecialVariableCall("intValue")]
public class IntVariable : ExtraVariableBase
{
    public override string ProcessVariable()
    {
        return DataContainerBase<PlayerDataContainer>.Instance.IntValue.ToString();
    }
}
/// <summary>
/// Passes through the AvarageStat property exactly as PlayerDataContainer computes it. It is not
/// rounded here.
/// </summary>
[BELRENEXSpecialVariableCall("statsAverage")]
public class StatsAverageVariable : ExtraVariableBase
{
    public override string ProcessVariable()
    {
        return DataContainerBase<PlayerDataContainer>.Instance.AvarageStat.ToString();
    }
}
#endregion
#region RelationshipVariables
/// <summary>
/// Each relationship variable maps to a fixed enum value: amy to FARMER, beatrice to PRINCESS,
/// giselle to NURSE, kamala to HANDMAIDEN and vel to WARRIOR. The jealousy targets below use the
/// same mapping.
/// </summary>
[BELRENEXSpecialVariableCall("amyRelationship")]
public class AmyRelationshipVariable : ExtraVariableBase
{
    public override string ProcessVariable()
    {
        // The int cast drops any fractional part toward zero before formatting. For example, an
        // affection of 57.9 is shown as "57".
        return ((int)DataContainerBase<GirlsDataContainer>.Instance.GetGirl(Girls.FARMER).Affection).ToString();
    }
}
[BELRENEXSpecialVariableCall("beatriceRelationship")]
public class BeatriceRelationshipVariable : ExtraVariableBase
{
    public override string ProcessVariable()
    {
        return ((int)DataContainerBase<GirlsDataContainer>.Instance.GetGirl(Girls.PRINCESS).Affection).ToString();
    }
}
[BELRENEXSpecialVariableCall("giselleRelationship")]
public class GiselleRelationshipVariable : ExtraVariableBase
{
    public override string ProcessVariable()
    {
        return ((int)DataContainerBase<GirlsDataContainer>.Instance.GetGirl(Girls.NURSE).Affection).ToString();
    }
}
[BELRENEXSpecialVariableCall("kamalaRelationship")]
public class KamalaRelationshipVariable : ExtraVariableBase
{
    public override string ProcessVariable()
    {
        return ((int)DataContainerBase<GirlsDataContainer>.Instance.GetGirl(Girls.HANDMAIDEN).Affection).ToString();
    }
}
[BELRENEXSpecialVariableCall("velRelationship")]
public class VelRelationshipVariable : ExtraVariableBase
{
    public override string ProcessVariable()
    {
        return ((int)DataContainerBase<GirlsDataContainer>.Instance.GetGirl(Girls.WARRIOR).Affection).ToString();
    }
}
#endregion
/// <summary>
/// The three time-of-day variables compare DayStatus against a single status. Exactly one of them
/// can return "1" for any given DayStatus.
/// </summary>
[BELRENEXSpecialVariableCall("isMorning")]
public class IfIsMorningVariable : ExtraVariableBase
{
    public override string ProcessVariable()
    {
        // Any status other than MORNING, including one not covered by these three variables,
        // yields "0".
        if(DataContainerBase<TimeDataContainer>.Instance.CurrentDateTime.DayStatus != DayStatuses.MORNING)
        {
            return "0";
            
        }
        return "1";
    }
}
[BELRENEXSpecialVariableCall("isAfternoon")]
public class IfIsAfternoonVariable : ExtraVariableBase
{
    public override string ProcessVariable()
    {
        if (DataContainerBase<TimeDataContainer>.Instance.CurrentDateTime.DayStatus != DayStatuses.AFTERNOON)
        {
            return "0";

        }
        return "1";
    }
}
/// <summary>
/// Despite the variable name, this variable tests DayStatuses.EVENING.
/// </summary>
[BELRENEXSpecialVariableCall("isNight")]
public class IfIsNightVariable : ExtraVariableBase
{
    public override string ProcessVariable()
    {
        if (DataContainerBase<TimeDataContainer>.Instance.CurrentDateTime.DayStatus != DayStatuses.EVENING)
        {
            return "0";

        }
        return "1";
    }
}
/// <summary>
/// Returns "1" when at least one other girl is within 100 affection of the highest girl. The
/// difference is the highest girl's affection minus the other girl's.
/// </summary>
[BELRENEXSpecialVariableCall("ifTwoGirlsAlmostEqual")]
public class IfTwoGirlsVariable : ExtraVariableBase
{
    public override string ProcessVariable()
    {
        // The top girl is fetched once, but GetGirl(topGrill) is looked up again on each loop
        // pass.
        Girls topGrill = DataContainerBase<GirlsDataContainer>.Instance.GetHighestGrill();
        bool status = false;
        for (int i = 0; i < DataContainerBase<GirlsDataContainer>.Instance.GirlsList.Count; i++)
        {
            if(DataContainerBase<GirlsDataContainer>.Instance.GirlsList[i].GirlID != topGrill)
            {
                // The difference is signed and strictly less than 100. For example, top 250
                // against 160 gives 90, so the result is "1", while top 250 against 150 gives
                // exactly 100, so that girl does not count.
                status = DataContainerBase<GirlsDataContainer>.Instance.GetGirl(topGrill).Affection - DataContainerBase<GirlsDataContainer>.Instance.GirlsList[i].Affection < 100;
                if (status)
                {
                    break;
                }
            }
        }
        // If the list holds no girl other than the top one, status never changes and the result is
        // "0".
        if(status == false)
        {
            return "0";
        }
        return "1";
    }
}
#region BuildCheck
/// <summary>
/// Both build checks ask GameData.isBuildType for one BUILD_TYPE_ENUM value and turn the answer
/// into "0" or "1".
/// </summary>
[BELRENEXSpecialVariableCall("IsBeta")]
public class IsBetaVariable : ExtraVariableBase
{
    public override string ProcessVariable()
    {
        if (GameData.isBuildType(BUILD_TYPE_ENUM.BETA) == false)
        {
            return "0";

        }
        return "1";
    }
}
[BELRENEXSpecialVariableCall("IsAlpha")]
public class IsAlphaVariable : ExtraVariableBase
{
    public override string ProcessVariable()
    {
        if (GameData.isBuildType(BUILD_TYPE_ENUM.ALPHA) == false)
        {
            return "0";

        }
        return "1";
    }
}
#endregion
/// <summary>
/// Returns "1" only on the listed days, and only when the "pamu-1" flag is set and no birthday flag
/// is set.
/// </summary>
[BELRENEXSpecialVariableCall("IsPamuDay")]
public class IsPamuVariable : ExtraVariableBase
{
    public override string ProcessVariable()
    {
        MedivalDateTime time = DataContainerBase<TimeDataContainer>.Instance.CurrentDateTime;
        // The allowed days are days 5, 17 and 29 of months 0 and 2, and days 11 and 23 of months 1
        // and 3. Any other month returns "0". The birthday checks read stored VNDataManager
        // booleans named like the birthday variables, not the current date. For example, month 0
        // day 17 with "pamu-1" set still gives "0" if the "IsAmyBirthday" flag is stored as true.
        if (!(((time.Month == 0 || time.Month == 2) && (time.Day == 5 || time.Day == 17 || time.Day == 29)) ||
            ((time.Month == 1 || time.Month == 3) && (time.Day == 11 || time.Day == 23)))  || !DataContainerBase<VNDataManager>.Instance.GetBool("pamu-1")
            || DataContainerBase<VNDataManager>.Instance.GetBool("IsAmyBirthday") || DataContainerBase<VNDataManager>.Instance.GetBool("IsBeatriceBirthday")
            || DataContainerBase<VNDataManager>.Instance.GetBool("IsGiselleBirthday") || DataContainerBase<VNDataManager>.Instance.GetBool("IsKamalaBirthday")
            || DataContainerBase<VNDataManager>.Instance.GetBool("IsVelBirthday"))
        {
            return "0";

        }
        return "1";
    }
}

#region Jealousy
/// <summary>
/// Base for Jealous events
/// </summary>
public class JealousyVarBase : ExtraVariableBase
{
    /// <summary>
    /// These three fields are filled by InitVariable and hold values from the most recent
    /// ProcessVariable call. They are meaningful only after InitVariable has run.
    /// </summary>
    protected Girls mainGrill = Girls.NOTGIRL;
    protected Girls subGrill = Girls.NOTGIRL;
    protected bool canPlayScene = false;
    
    /// <summary>
    /// Subclasses override this with the name of the VNDataManager flag that must be set before
    /// their scene may play. The base value is itself just a flag name that GetBool is asked for.
    /// </summary>
    protected virtual string WillplayVariable => "ShouldNotHaveThisVariable";
    
    protected virtual Girls TargetGrill => Girls.NOTGIRL;
    
    /// <summary>
    /// This property is used only by HasPlayedOtherJelousy, which is called only by the scene-1
    /// subclasses. Those subclasses set it to their own Jealousy1 entry so that entry is skipped.
    /// </summary>
    protected virtual string JealosySceneTarget => "ShouldNotHaveThisVariable";

    /// <summary>
    /// This property is used only by CheckPrevJelousy, which is called only by the scene-2
    /// subclasses. Those subclasses point it at the matching scene-1 flag.
    /// </summary>
    protected virtual string PrevJelousyScene => "ShouldNotHaveThisVariable";
    
    /// <summary>
    /// Must run before CheckGrillVars or before reading canPlayScene, because both rely on the
    /// fields it refreshes. It also logs the will-play flag on every call.
    /// </summary>
    protected void InitVariable()
    {
        // GetTopSubGrill calls GetMainGrill again internally, so both fields come from the same
        // affection ranking at call time.
        mainGrill = LEExtraVariableHelper.GetMainGrill();
        subGrill = LEExtraVariableHelper.GetTopSubGrill();
        canPlayScene = DataContainerBase<VNDataManager>.Instance.GetBool(WillplayVariable);
        Debug.Log($"{WillplayVariable} will play? {canPlayScene}");
    }
    /// <summary>
    /// This check passes only when this subclass's girl is the current main girl and some other
    /// eligible girl holds the top sub slot. A NOTGIRL sub, meaning no eligible second girl, makes
    /// every jealousy variable return "0".
    /// </summary>
    protected bool CheckGrillVars()
    {
        return (TargetGrill == mainGrill) && (subGrill != Girls.NOTGIRL && subGrill != mainGrill);
    }
    protected bool HasPlayedOtherJelousy()
    {
        return LEExtraVariableHelper.HasPlayedAnyOtherJealousy(JealosySceneTarget);
    }
    /// <summary>
    /// Reads the scene-1 flag named by PrevJelousyScene, so scene 2 for a girl requires her own
    /// scene 1 to have played.
    /// </summary>
    protected bool CheckPrevJelousy ()
    {
        return DataContainerBase<VNDataManager>.Instance.GetBool(PrevJelousyScene);
    }
}
#region Scene1
/// <summary>
/// Scene-1 variables share one rule. They return "1" only when the target girl is main and a sub
/// girl exists, the will-play flag is set, and no other girl's scene-1 flag is set.
/// </summary>
[BELRENEXSpecialVariableCall("can_play_jealousy_amy_scene1")]
public class CPAmyJ1: JealousyVarBase
{
    protected override string WillplayVariable => "will_play_jealousy_amy_scene1";
    
    protected override Girls TargetGrill => Girls.FARMER;

    protected override string JealosySceneTarget => "jealousy_amy_scene1";
    /// <summary>
    /// InitVariable comes first because CheckGrillVars and canPlayScene read the fields it fills.
    /// </summary>
    public override string ProcessVariable()
    {
        InitVariable();
        // The || chain stops at the first failing condition. As a result, HasPlayedOtherJelousy is
        // not queried when the girl check or will-play flag already fails.
        if (CheckGrillVars() == false || canPlayScene == false || HasPlayedOtherJelousy() == true)
        {
            return "0";
        }
        return "1";
    }
}
[BELRENEXSpecialVariableCall("can_play_jealousy_beatrice_scene1")]
public class CPBeaJ1 : JealousyVarBase
{
    protected override string WillplayVariable => "will_play_jealousy_beatrice_scene1";

    protected override Girls TargetGrill => Girls.PRINCESS;

    protected override string JealosySceneTarget => "jealousy_beatrice_scene1";
    public override string ProcessVariable()
    {
        InitVariable();
        if (CheckGrillVars() == false || canPlayScene == false || HasPlayedOtherJelousy() == true)
        {
            return "0";
        }
        return "1";
    }
}
[BELRENEXSpecialVariableCall("can_play_jealousy_giselle_scene1")]
public class CPGisJ1 : JealousyVarBase
{
    protected override string WillplayVariable => "will_play_jealousy_giselle_scene1";

    protected override Girls TargetGrill => Girls.NURSE;

    protected override string JealosySceneTarget => "jealousy_giselle_scene1";
    public override string ProcessVariable()
    {
        InitVariable();
        if (CheckGrillVars() == false || canPlayScene == false || HasPlayedOtherJelousy() == true)
        {
            return "0";
        }
        return "1";
    }
}
[BELRENEXSpecialVariableCall("can_play_jealousy_vel_scene1")]
public class CPVelJ1 : JealousyVarBase
{
    protected override string WillplayVariable => "will_play_jealousy_vel_scene1";

    protected override Girls TargetGrill => Girls.WARRIOR;

    protected override string JealosySceneTarget => "jealousy_vel_scene1";
    public override string ProcessVariable()
    {
        InitVariable();
        if (CheckGrillVars() == false || canPlayScene == false || HasPlayedOtherJelousy() == true)
        {
            return "0";
        }
        return "1";
    }
}
/// <summary>
/// The kamala scene 1 has two variants, chosen by who the top sub girl is. Variant a is used for
/// any sub other than PRINCESS, and variant b only when the sub is PRINCESS.
/// </summary>
[BELRENEXSpecialVariableCall("can_play_jealousy_kamala_scene1-a")]
public class CPKamJ1A : JealousyVarBase
{
    protected override string WillplayVariable => "will_play_jealousy_kamala_scene1-a";

    protected override Girls TargetGrill => Girls.HANDMAIDEN;

    protected override string JealosySceneTarget => "jealousy_kamala_scene1-a";
    public override string ProcessVariable()
    {
        InitVariable();
        // Adds the condition that a PRINCESS sub girl rules out variant a. For example, with
        // HANDMAIDEN as main and PRINCESS as sub, only scene1-b can return "1".
        if (CheckGrillVars() == false || canPlayScene == false || HasPlayedOtherJelousy() == true || subGrill == Girls.PRINCESS)
        {
            return "0";
        }
        return "1";
    }
}
/// <summary>
/// This is the complement of CPKamJ1A. It requires the sub girl to be PRINCESS, and otherwise
/// shares the same main-girl, will-play and other-scene checks.
/// </summary>
[BELRENEXSpecialVariableCall("can_play_jealousy_kamala_scene1-b")]
public class CPKamJ1B : JealousyVarBase
{
    protected override string WillplayVariable => "will_play_jealousy_kamala_scene1-b";

    protected override Girls TargetGrill => Girls.HANDMAIDEN;

    protected override string JealosySceneTarget => "jealousy_kamala_scene1-b";
    public override string ProcessVariable()
    {
        InitVariable();
        // With a PRINCESS sub, the subGrill != PRINCESS condition is false. The outcome then
        // depends only on the shared checks.
        if (CheckGrillVars() == false || canPlayScene == false || HasPlayedOtherJelousy() == true || subGrill != Girls.PRINCESS)
        {
            return "0";
        }
        return "1";
    }
}
#endregion
#region Scene2
/// <summary>
/// Scene-2 variables replace the other-scene check with a requirement that the same girl's scene 1
/// has played. They do not look at other girls' jealousy flags.
/// </summary>
[BELRENEXSpecialVariableCall("can_play_jealousy_amy_scene2")]
public class CPAmyJ2 : JealousyVarBase
{
    protected override string WillplayVariable => "will_play_jealousy_amy_scene2";

    protected override Girls TargetGrill => Girls.FARMER;

    protected override string PrevJelousyScene => "jealousy_amy_scene1";
    public override string ProcessVariable()
    {
        InitVariable();
        // All three conditions must hold for "1": the girl check passes, the will-play flag is
        // set, and the own scene-1 flag is set.
        if (CheckGrillVars() == false || canPlayScene == false || CheckPrevJelousy() == false)
        {
            return "0";
        }
        return "1";
    }
}
[BELRENEXSpecialVariableCall("can_play_jealousy_beatrice_scene2")]
public class CPBeaJ2 : JealousyVarBase
{
    protected override string WillplayVariable => "will_play_jealousy_beatrice_scene2";

    protected override Girls TargetGrill => Girls.PRINCESS;

    protected override string PrevJelousyScene => "jealousy_beatrice_scene1";
    public override string ProcessVariable()
    {
        InitVariable();
        if (CheckGrillVars() == false || canPlayScene == false || CheckPrevJelousy() == false)
        {
            return "0";
        }
        return "1";
    }
}
[BELRENEXSpecialVariableCall("can_play_jealousy_giselle_scene2")]
public class CPGisJ2 : JealousyVarBase
{
    protected override string WillplayVariable => "will_play_jealousy_giselle_scene2";

    protected override Girls TargetGrill => Girls.NURSE;

    protected override string PrevJelousyScene => "jealousy_giselle_scene1";
    public override string ProcessVariable()
    {
        InitVariable();
        if (CheckGrillVars() == false || canPlayScene == false || CheckPrevJelousy() == false)
        {
            return "0";
        }
        return "1";
    }
}
[BELRENEXSpecialVariableCall("can_play_jealousy_vel_scene2")]
public class CPVelJ2 : JealousyVarBase
{
    protected override string WillplayVariable => "will_play_jealousy_vel_scene2";

    protected override Girls TargetGrill => Girls.WARRIOR;

    protected override string PrevJelousyScene => "jealousy_vel_scene1";
    public override string ProcessVariable()
    {
        InitVariable();
        if (CheckGrillVars() == false || canPlayScene == false || CheckPrevJelousy() == false)
        {
            return "0";
        }
        return "1";
    }
}
/// <summary>
/// Variant a of the kamala scene 2 requires scene1-a to have played and the sub girl not to be
/// PRINCESS. This mirrors the scene-1 split.
/// </summary>
[BELRENEXSpecialVariableCall("can_play_jealousy_kamala_scene2-a")]
public class CPKamJ2A : JealousyVarBase
{
    protected override string WillplayVariable => "will_play_jealousy_kamala_scene2-a";

    protected override Girls TargetGrill => Girls.HANDMAIDEN;

    protected override string PrevJelousyScene => "jealousy_kamala_scene1-a";
    public override string ProcessVariable()
    {
        InitVariable();
        // The sub girl is re-evaluated at call time. If the ranking changes so that PRINCESS
        // becomes the sub after scene1-a, variant a of scene 2 returns "0".
        if (CheckGrillVars() == false || canPlayScene == false || CheckPrevJelousy() == false || subGrill == Girls.PRINCESS)
        {
            return "0";
        }
        return "1";
    }
}
[BELRENEXSpecialVariableCall("can_play_jealousy_kamala_scene2-b")]
public class CPKamJ2B : JealousyVarBase
{
    protected override string WillplayVariable => "will_play_jealousy_kamala_scene2-b";

    protected override Girls TargetGrill => Girls.HANDMAIDEN;

    protected override string PrevJelousyScene => "jealousy_kamala_scene1-b";
    public override string ProcessVariable()
    {
        InitVariable();
        if (CheckGrillVars() == false || canPlayScene == false || CheckPrevJelousy() == false || subGrill != Girls.PRINCESS)
        {
            return "0";
        }
        return "1";
    }
}
#endregion
#endregion
#region TopSubGirlls
/// <summary>
/// Each sub-girl variable compares GetTopSubGrill with one enum value. When no girl qualifies, the
/// result is NOTGIRL and all five return "0".
/// </summary>
[BELRENEXSpecialVariableCall("Is_SubGrill_Vel")]
public class SubGrillVel : ExtraVariableBase
{
    public override string ProcessVariable()
    {
        // GetTopSubGrill walks the whole girls list on every call, so the result follows the
        // current affection values.
        if(LEExtraVariableHelper.GetTopSubGrill() != Girls.WARRIOR)
        {
            return "0";
        }
        return "1";
    }
}
[BELRENEXSpecialVariableCall("Is_SubGrill_Amy")]
public class SubGrillAmy : ExtraVariableBase
{
    public override string ProcessVariable()
    {
        if (LEExtraVariableHelper.GetTopSubGrill() != Girls.FARMER)
        {
            return "0";
        }
        return "1";
    }
}
[BELRENEXSpecialVariableCall("Is_SubGrill_Beatrice")]
public class SubGrillBea : ExtraVariableBase
{
    public override string ProcessVariable()
    {
        if (LEExtraVariableHelper.GetTopSubGrill() != Girls.PRINCESS)
        {
            return "0";
        }
        return "1";
    }
}
[BELRENEXSpecialVariableCall("Is_SubGrill_Kamala")]
public class SubGrillKamala : ExtraVariableBase
{
    public override string ProcessVariable()
    {
        if (LEExtraVariableHelper.GetTopSubGrill() != Girls.HANDMAIDEN)
        {
            return "0";
        }
        return "1";
    }
}
[BELRENEXSpecialVariableCall("Is_SubGrill_Giselle")]
public class SubGrillGiselle : ExtraVariableBase
{
    public override string ProcessVariable()
    {
        if (LEExtraVariableHelper.GetTopSubGrill() != Girls.NURSE)
        {
            return "0";
        }
        return "1";
    }
}
#endregion
#region Birthday
/// <summary>
/// Birthday variables test only the current month and day against a fixed pair. They read no stored
/// flag, so they return "1" at any hour of that day.
/// </summary>
[BELRENEXSpecialVariableCall("IsAmyBirthday")]
public class AmyBirthdayVariable : ExtraVariableBase
{
    public override string ProcessVariable()
    {
        // The || means a mismatch in either field gives "0". For example, month 0 day 16 fails on
        // the day alone.
        if (DataContainerBase<TimeDataContainer>.Instance.CurrentDateTime.Month != 0 
            || DataContainerBase<TimeDataContainer>.Instance.CurrentDateTime.Day != 17)
        {
            return "0";
        }
        return "1";
    }
}
[BELRENEXSpecialVariableCall("IsBeatriceBirthday")]
public class BeatriceBirthdayVariable : ExtraVariableBase
{
    public override string ProcessVariable()
    {
        if (DataContainerBase<TimeDataContainer>.Instance.CurrentDateTime.Month != 2
            || DataContainerBase<TimeDataContainer>.Instance.CurrentDateTime.Day != 20)
        {
            return "0";
        }
        return "1";
    }
}
[BELRENEXSpecialVariableCall("IsGiselleBirthday")]
public class GiselleBirthdayVariable : ExtraVariableBase
{
    public override string ProcessVariable()
    {
        if (DataContainerBase<TimeDataContainer>.Instance.CurrentDateTime.Month != 2
            || DataContainerBase<TimeDataContainer>.Instance.CurrentDateTime.Day != 10)
        {
            return "0";
        }
        return "1";
    }
}
[BELRENEXSpecialVariableCall("IsKamalaBirthday")]
public class KamalaBirthdayVariable : ExtraVariableBase
{
    public override string ProcessVariable()
    {
        if (DataContainerBase<TimeDataContainer>.Instance.CurrentDateTime.Month != 1
            || DataContainerBase<TimeDataContainer>.Instance.CurrentDateTime.Day != 3)
        {
            return "0";
        }
        return "1";
    }
}
[BELRENEXSpecialVariableCall("IsVelBirthday")]
public class VelBirthdayVariable : ExtraVariableBase
{
    public override string ProcessVariable()
    {
        if (DataContainerBase<TimeDataContainer>.Instance.CurrentDateTime.Month != 3
            || DataContainerBase<TimeDataContainer>.Instance.CurrentDateTime.Day != 7)
        {
            return "0";
        }
        return "1";
    }
}
#endregion
#region Checkup
/// <summary>
/// Each checkup variable is "1" only on day 29 of its month (months 0 to 3 for checkups 1 to 4).
/// The matching special-scene flag must also not be set yet, so the variable turns back to "0" once
/// that flag is stored.
/// </summary>
[BELRENEXSpecialVariableCall("HughCheckup1")]
public class HughCheckupVar1 : ExtraVariableBase
{
    public override string ProcessVariable()
    {
        // The special-scene flag is checked last, so it is only read on day 29 of month 0.
        if (DataContainerBase<TimeDataContainer>.Instance.CurrentDateTime.Month != 0
            || DataContainerBase<TimeDataContainer>.Instance.CurrentDateTime.Day != 29
            || DataContainerBase<VNDataManager>.Instance.GetBool("hugh_month1_specialscene"))
        {
            return "0";
        }
        return "1";
    }
}
[BELRENEXSpecialVariableCall("HughCheckup2")]
public class HughCheckupVar2 : ExtraVariableBase
{
    public override string ProcessVariable()
    {
        if (DataContainerBase<TimeDataContainer>.Instance.CurrentDateTime.Month != 1
            || DataContainerBase<TimeDataContainer>.Instance.CurrentDateTime.Day != 29
            || DataContainerBase<VNDataManager>.Instance.GetBool("hugh_month2_specialscene"))
        {
            return "0";
        }
        return "1";
    }
}
[BELRENEXSpecialVariableCall("HughCheckup3")]
public class HughCheckupVar3 : ExtraVariableBase
{
    public override string ProcessVariable()
    {
        if (DataContainerBase<TimeDataContainer>.Instance.CurrentDateTime.Month != 2
            || DataContainerBase<TimeDataContainer>.Instance.CurrentDateTime.Day != 29
            || DataContainerBase<VNDataManager>.Instance.GetBool("hugh_month3_specialscene"))
        {
            return "0";
        }
        return "1";
    }
}
[BELRENEXSpecialVariableCall("HughCheckup4")]
public class HughCheckupVar4 : ExtraVariableBase
{
    public override string ProcessVariable()
    {
        if (DataContainerBase<TimeDataContainer>.Instance.CurrentDateTime.Month != 3
            || DataContainerBase<TimeDataContainer>.Instance.CurrentDateTime.Day != 29
            || DataContainerBase<VNDataManager>.Instance.GetBool("hugh_month4_specialscene"))
        {
            return "0";
        }
        return "1";
    }
}
/// <summary>
/// Checks the monthly checkup of the current month for HD route
/// </summary>
[BELRENEXSpecialVariableCall("HDasHughCheckup")]
public class HughCheckupVarMain : ExtraVariableBase
{
    /// <summary>
    /// Chooses which checkup flag to read from the current month. Months 0 to 2 return straight
    /// from their flag. Month 3 also requires an hour before 18.
    /// </summary>
    public override string ProcessVariable()
    {
        bool result = false;
        // Reads the VNDataManager flag named "HughCheckup1", which shares its name with the
        // HughCheckupVar1 variable above.
        if (DataContainerBase<TimeDataContainer>.Instance.CurrentDateTime.Month == 0)
        {
            result = DataContainerBase<VNDataManager>.Instance.GetBool("HughCheckup1");
            if (result == false)
            {
                return "0";
            }
            else
            {
                return "1";
            }
        }
        else if (DataContainerBase<TimeDataContainer>.Instance.CurrentDateTime.Month == 1)
        {
            result = DataContainerBase<VNDataManager>.Instance.GetBool("HughCheckup2");
            if (result == false)
            {
                return "0";
            }
            else
            {
                return "1";
            }
        }
        else if (DataContainerBase<TimeDataContainer>.Instance.CurrentDateTime.Month == 2)
        {
            result = DataContainerBase<VNDataManager>.Instance.GetBool("HughCheckup3");
            if (result == false)
            {
                return "0";
            }
            else
            {
                return "1";
            }
        }
        else if (DataContainerBase<TimeDataContainer>.Instance.CurrentDateTime.Month == 3)
        {
            // Month 3 falls through to the hour check instead of returning directly.
            result = DataContainerBase<VNDataManager>.Instance.GetBool("HughCheckup4");
        }
        // Only month 3, or a month outside 0 to 3, reaches this line. For a month outside 0 to 3,
        // result is still false here, so it returns "0". For month 3 with the flag set, hour 17
        // gives "1" and hour 18 gives "0".
        result = result && DataContainerBase<TimeDataContainer>.Instance.CurrentDateTime.Hour < 18;
        if (result == false)
        {
            return "0";
        }
        else
        {
            return "1";
        }
    }
}
#endregion
#region lockin
/// <summary>
/// Each lock-in check returns "1" only when its own lock-in flag is the only one of the five that
/// is set. If two girls are locked in, all five checks return "0".
/// </summary>
[BELRENEXSpecialVariableCall("amy_lockin_check")]
public class AmyLockInCheckVariable : ExtraVariableBase
{
    public override string ProcessVariable()
    {
        // The first test requires this girl's own flag. The remaining four tests reject the result
        // if any other girl's lock-in flag is also true.
        if (DataContainerBase<VNDataManager>.Instance.GetBool("amy_lockin") == false || DataContainerBase<VNDataManager>.Instance.GetBool("beatrice_lockin") == true
             || DataContainerBase<VNDataManager>.Instance.GetBool("giselle_lockin") == true || DataContainerBase<VNDataManager>.Instance.GetBool("kamala_lockin") == true || DataContainerBase<VNDataManager>.Instance.GetBool("vel_lockin") == true)
        {
            return "0";
        }
        return "1";
    }
}
[BELRENEXSpecialVariableCall("beatrice_lockin_check")]
public class BeatriceLockInCheckVariable : ExtraVariableBase
{
    public override string ProcessVariable()
    {
        if (DataContainerBase<VNDataManager>.Instance.GetBool("beatrice_lockin") == false || DataContainerBase<VNDataManager>.Instance.GetBool("amy_lockin") == true
             || DataContainerBase<VNDataManager>.Instance.GetBool("giselle_lockin") == true || DataContainerBase<VNDataManager>.Instance.GetBool("kamala_lockin") == true || DataContainerBase<VNDataManager>.Instance.GetBool("vel_lockin") == true)
        {
            return "0";
        }
        return "1";
    }
}
[BELRENEXSpecialVariableCall("giselle_lockin_check")]
public class GiselleLockInCheckVariable : ExtraVariableBase
{
    public override string ProcessVariable()
    {
        if (DataContainerBase<VNDataManager>.Instance.GetBool("giselle_lockin") == false || DataContainerBase<VNDataManager>.Instance.GetBool("beatrice_lockin") == true
             || DataContainerBase<VNDataManager>.Instance.GetBool("amy_lockin") == true || DataContainerBase<VNDataManager>.Instance.GetBool("kamala_lockin") == true || DataContainerBase<VNDataManager>.Instance.GetBool("vel_lockin") == true)
        {
            return "0";
        }
        return "1";
    }
}
[BELRENEXSpecialVariableCall("kamala_lockin_check")]
public class KamalaLockInCheckVariable : ExtraVariableBase
{
    public override string ProcessVariable()
    {
        if (DataContainerBase<VNDataManager>.Instance.GetBool("kamala_lockin") == false || DataContainerBase<VNDataManager>.Instance.GetBool("beatrice_lockin") == true
             || DataContainerBase<VNDataManager>.Instance.GetBool("amy_lockin") == true || DataContainerBase<VNDataManager>.Instance.GetBool("giselle_lockin") == true || DataContainerBase<VNDataManager>.Instance.GetBool("vel_lockin") == true)
        {
            return "0";
        }
        return "1";
    }
}
[BELRENEXSpecialVariableCall("vel_lockin_check")]
public class VelLockInCheckVariable : ExtraVariableBase
{
    public override string ProcessVariable()
    {
        if (DataContainerBase<VNDataManager>.Instance.GetBool("vel_lockin") == false || DataContainerBase<VNDataManager>.Instance.GetBool("beatrice_lockin") == true
             || DataContainerBase<VNDataManager>.Instance.GetBool("amy_lockin") == true || DataContainerBase<VNDataManager>.Instance.GetBool("giselle_lockin") == true || DataContainerBase<VNDataManager>.Instance.GetBool("kamala_lockin") == true)
        {
            return "0";
        }
        return "1";
    }
}
#endregion
/// <summary>
/// Returns "1" only on day 29 of month 3, which is the same date that HughCheckupVar4 checks.
/// </summary>
[BELRENEXSpecialVariableCall("Is_Lastday")]
public class IsLastDayyVariable : ExtraVariableBase
{
    public override string ProcessVariable()
    {
        MedivalDateTime time = DataContainerBase<TimeDataContainer>.Instance.CurrentDateTime;
        if (time.Month != 3 || time.Day != 29)
        {
            return "0";
        }
        return "1";
    }
}
/// <summary>
/// Returns "1" on day 13 of month 2, between hours 5 and 13 inclusive, as long as no fertility flag
/// has been set yet.
/// </summary>
[BELRENEXSpecialVariableCall("Is_FertilityDay")]
public class IsFertilityDayVariable : ExtraVariableBase
{
    public override string ProcessVariable()
    {
        MedivalDateTime time = DataContainerBase<TimeDataContainer>.Instance.CurrentDateTime;
        // The hour bounds are inclusive. Hour 5 and hour 13 both pass, while hour 4 and hour 14
        // fail. Once any one of the five fertility flags is stored, this variable stays "0" for
        // the rest of that window.
        if (time.Month != 2 || time.Day != 13 || time.Hour < 5 || time.Hour > 13 || DataContainerBase<VNDataManager>.Instance.GetBool("fertility_amy")
            || DataContainerBase<VNDataManager>.Instance.GetBool("fertility_beatrice") || DataContainerBase<VNDataManager>.Instance.GetBool("fertility_giselle")
            || DataContainerBase<VNDataManager>.Instance.GetBool("fertility_kamala") || DataContainerBase<VNDataManager>.Instance.GetBool("fertility_vel"))
        {
            return "0";
        }
        return "1";
    }
}
/// <summary>
/// The result depends only on the FARMER affection. The current time is read but plays no part in
/// the outcome.
/// </summary>
[BELRENEXSpecialVariableCall("Can_FertilityDay_Amy")]
public class CanFertilityAmyVariable : ExtraVariableBase
{
    public override string ProcessVariable()
    {
        MedivalDateTime time = DataContainerBase<TimeDataContainer>.Instance.CurrentDateTime;
        // The threshold is inclusive. For example, an affection of exactly 80 gives "1", while
        // 79.9 gives "0".
        if (DataContainerBase<GirlsDataContainer>.Instance.GetGirl(Girls.FARMER).Affection < 80f)
        {
            return "0";
        }
        return "1";
    }
}
