/*
 * Defines the shared sets of named choices the game uses for combat, asset bundles, builds, stats,
 * calendar, locations, tutorial steps, input and logging. Each enum is global and gets its numbers
 * either from explicit assignments or from declaration order starting at zero. Inserting or
 * reordering members therefore changes the integer behind any value that is saved or compared as a
 * number. A field left at its default holds zero, which is the first member unless another member
 * is pinned to zero. BUILD_TYPE_ENUM and LogLevel are laid out as bit patterns, so they can be
 * combined or masked.
 */
using UnityEngine;


#region enumerates a list of Action Target possibilities
public enum Action_Target
{
    ALLY,
    ENEMY,
    SELF
}
#endregion


#region enumerates a list of Action Target count possibilities
public enum Action_Target_Numbers
{
    SINGLE,
    ALL
}
#endregion



#region enumerates the possible tag bits for asset bundles
/// <summary>
/// Tags 0 to 18 are pinned explicitly and NONE follows as 19, so a default-initialised tag is
/// SOUND_ASSETS, not NONE. The values are consecutive integers rather than powers of two, so OR-ing
/// two tags gives another tag's value: VOICE_ASSETS | TEXT_FILES is 1 | 2 = 3, which is
/// DEMO_ASSETS.
/// </summary>
public enum AssetBundleTag
{
    SOUND_ASSETS        = 0,
    VOICE_ASSETS        = 1,
    TEXT_FILES          = 2,
    DEMO_ASSETS         = 3,
    SPRITE_ASSETS       = 4,
    PREFAB_ASSETS       = 5,
    ACT_1_ASSETS        = 6,
    ACT_2_ASSETS        = 7,
    ACT_3_ASSETS        = 8,
    ACT_4_ASSETS        = 9,

    AMELIE_CGS          = 10,
    KAMALA_CGS          = 11,
    VEL_CGS             = 12,
    BEATRICE_CGS        = 13,
    GESELLE_CGS         = 14,
    OTHER_CGS           = 15,
    BACKGROUNDS         = 16,
    CAMPAIGN_ASSETS     = 17,
    VN_SCENES           = 18,


    NONE
}
#endregion



#region enumerates the perceived usage of an asset bundle
public enum AssetUse
{
    DEFAULT,

    VN_SCENE,
    SCENE_CONDITIONS,
    EXPRESSION,
    GREETINGS,
    
    CAMPAIGN
}
#endregion



#region enumerates the possible states for Serena's BESSY system
public enum BESSY_STATUSES
{
    NORMAL,
    PAUSED
}
#endregion



#region enumerates the possible transition types for the background during dialog
public enum BGChangeFadeTypes
{
    FADE,
    CROSS,
    BLACK
}
#endregion



#region enumerates the possible build types
/// <summary>
/// The power-of-two values let one build carry several types at once: STEAM | DEBUG is 2 | 128 =
/// 130, and (type &amp; STEAM) != 0 picks STEAM back out. NONE is 0 and so never shows up in a
/// bitwise test; check it with equality instead.
/// </summary>
[System.Flags]
public enum BUILD_TYPE_ENUM
{
    NONE = 0,

    DEMO = 1,
    STEAM = 2,
    DRM_FREE = 4,
    MOBILE = 8,
    EXCLUSIVE = 16,
    BETA = 32,
    ALPHA = 64,
    DEBUG = 128,
    CONSOLE = 256
}
#endregion



#region enumerates the possible battle sides for an action
public enum BattleSide
{

    PLAYER,
    ENEMY
}
#endregion



#region enumerates the possible states for the campaign battle system
public enum BattleStates
{
    ACTION_SELECTION,
    WAIT_OTHER_ACTIONS,
    RESOLUTION,
    END
}
#endregion



#region enumerates the possible button types sound can be played from
public enum ButtonSoundType
{
    Exit,

    Custom,
    None
}
#endregion



#region enumerates the possible campaign ending requirement types
public enum CAMPAIGN_END_STATUS_TYPES
{
    WIN,
    LOSE,
    EITHER
}
#endregion



#region enumerates the campaign actions types
public enum CampaignActionTypes
{
    ATTACK,
    PICK_LOOT,
    PROTECT,
    CHEER,
    HEAL,
    RECOVER,
    ENDURING,
    REVIVE,
    HEAL_ALL,
    BARRIER
}
#endregion



#region enumerates the possible campaign characters
public enum CampaignCharacter
{
    SQUIRE,
    HUGH
}
#endregion



#region enumerates the list of possible sprite states
/// <summary>
/// NONE takes 0, so IDLE is 1 here while RPGSpriteStates.IDLE is 0. A plain cast between the two
/// enums shifts each state by one: RPGSpriteStates.ATTACK (1) becomes IDLE.
/// </summary>
public enum CampaignSpriteStates
{
    NONE,

    IDLE,
    ATTACK,
    HURT,
    KO,
    ENDURE,
    CHARGE,
    REVIVE,
    LOOT,
    CHEER1,
    CHEER2,
    CHEER3,
    HEAL,
    TAUNT1,
    TAUNT2,
    TAUNT3,
    JUMP,
    JUMP_IN,
    JUMP_OUT,
    CHARGEJUMP,
    ABILITY,
    ATTACK2,
    LIMITBREAK_JUMP,
    LIMITBREAK_HEAL1,
    LIMITBREAK_HEAL2,
    LIMITBREAK_LOOT1,
    LIMITBREAK_LOOT2,
    LIMITBREAK_LOOT3


}
#endregion



#region enumerates the campaign states
public enum CampaignStates
{
    INITIALIZING,
    SELECTING_ACTION,
    RESOLVING_ACTIONS,
    TRANSISTIONING,
    END
}
#endregion
#region enumerates the list of chara-icon identifiers
/// <summary>
/// These numbers follow a different order from Girls. PRINCESS is 1 in both, but a plain integer
/// cast maps Girls.FARMER (0) to SQUIRE and Girls.NURSE (2) to FARMER.
/// </summary>
public enum CharaIcons
{
    SQUIRE      = 0,
    PRINCESS    = 1,
    FARMER      = 2,
    HANDMAIDEN  = 3,
    WARRIOR     = 4,
    NURSE       = 5
}
#endregion



#region enumerates the possible stats for a character
public enum CharacterStat
{
    Strength,
    Intelligence,
    Charisma,
    RP,
    AverageTownStats,

    DamageResistanceRate,
    DamageResistanceNormalRate,
    DamageResistanceBossRate,
    AttackUp,
    AttackUpNormalRate,
    AttackUpBossRate,
    LifeStealRate, 
    GoldLootRate,
    WaveHPRecovery
}
#endregion



#region enumerates the possible conditions for Item requirement checks
public enum ConditionType
{
    Bool,
    Equal,
    NotEqual,
    GreaterThan,
    GreaterThanOrEqual,
    LessThan,
    LessThanOrEqual
}
#endregion



#region enumerates the various controller types possible
public enum ControllerType
{
    Off,
    NintendoFull,
    NintendoJoyconLeft,
    NintendoJoyconRight,
    XBOX,
    PS4
}
#endregion


#region enumerates the game difficulties
public enum DIFFICULTIES
{
    EASY,
    NORMAL
}
#endregion


#region enumerates the possible statuses for days
/// <summary>
/// NAN sits after EVENING as 3, so adding one to EVENING reaches NAN rather than wrapping to
/// MORNING.
/// </summary>
public enum DayStatuses
{
    MORNING,
    AFTERNOON,
    EVENING,
    NAN
}
#endregion



#region enumerates a list of days of the week
/// <summary>
/// There are six members, valued 0 to 5, so (day + 1) % 6 wraps SATURDAY back to MONDAY.
/// </summary>
public enum Days
{
    MONDAY,
    TUEDAY,
    WEDSNESDAY,
    THURSDAY,
    FRIDAY,
    SATURDAY
}
#endregion



#region enumerates the available display modes
public enum DisplayMode
{
    NORMAL,
    SKIP,
    AUTO,
    INSTANT_SKIP
}
#endregion



#region enumerates the possible effect types
public enum EffectType
{
    Additive,
    Multiplier,
    Setter,
    Status,
    StatBuff
}
#endregion



#region enumerates the possible modes for emote auto play
public enum EmoteMode
{
    SHOW,
    HIDE,
    TOGGLE
}
#endregion



#region enumerates the various types of enemy spawn configurations
public enum EnemyType
{
    Slime,
    Wolf,
    Bandit
}
#endregion


#region enumerates the possible entry styles for AutoTextFit
public enum EntryStyle
{
    POPUP,
    FADEIN
}
#endregion



#region enumerates the possible environmental stats
public enum EnvironmentStat
{
    Time,
    Date,
    Month,
    Year
}
#endregion



#region enumerates the possible timings for character events
public enum EventTimings
{
    IMMIDIATE,
    START_DAY,
    TALK_GIRL,
    ENTER_PLACE,
    CAMPAIGN_START,
    CAMPAIGN_END,
    SHOP_START,
    END_DAY,
    TRAINING_END
}
#endregion



#region enumerates the possible gallery menus
public enum ExtrasMenu
{
    ACHIEVEMENTS,
    SCENES,
    CREDITS,
    PROLOGUE,
    MUSIC_ROOM
}
#endregion



#region enumerates the possible eye directions
public enum EyeDirections
{
    CENTER,
    RIGHT,
    LEFT
}
#endregion



#region enumerates the possible eye positions
public enum EyePos
{
    LEFT,
    RIGHT,
}
#endregion



#region enumerates the possible fade transition types
public enum FadeTypes
{
    FADE_IN,
    FADE_OUT
}
#endregion



#region enumerates the possible gift response types
/// <summary>
/// DUPE is pinned to -1, so DISLIKE restarts at 0 and the rest count up to VERY_LOVE at 7. The
/// numbers follow declaration order, which puts SOMBER (5) and LEGENDARY (6) between LOVE (4) and
/// VERY_LOVE.
/// </summary>
public enum GiftResponseTypes
{
    DUPE        = -1,
    DISLIKE,
    NEUTRAL,
    LIKE,
    VERYLIKE,
    LOVE,
    SOMBER,
    LEGENDARY,
    VERY_LOVE
}
#endregion



#region enumerates the list of girl identifiers
/// <summary>
/// NOTGIRL is last at 5, so a default-initialised value is FARMER, not NOTGIRL.
/// </summary>
public enum Girls
{
    FARMER,
    PRINCESS,
    NURSE,
    WARRIOR, 
    HANDMAIDEN,

    NOTGIRL
}
#endregion



#region enumerate the possible statuses for the grill shop keeper
public enum GrillStates
{
    STANDING,
    SITTING
}
#endregion



#region enumerates the possible helper side positions
public enum HelperSide
{
    BOTTOM,
    TOP
}
#endregion



#region enumerates the possible hit types
public enum HitType
{
    None,
    Slash,
    Bite,
    LightPound,
    HeavyPound
}
#endregion



#region enumerates the possible icon types
public enum Icons
{
    EVENT_AMY,
    EVENT_BEATRICE,
    EVENT_BIRTHDAY,
    EVENT_LAKE,
    EVENT_GISELLE,
    EVENT_HUGH,
    EVENT_KAMALA,
    EVENT_FERTILITY,
    EVENT_VEL
}
#endregion



#region enumerates the possible input devices
public enum INPUT_DEVICE_ENUM
{
    MOUSE_KB,
    CONTROLLER
}
#endregion



#region enumerates the possible interaction types
public enum InteractType
{
    ONESHOT,    // will disappear after click
    TOGGLE,     // click for on, click again for off
    DISPLAY,    // go to it like OneShot, but don't trigger the Fungus Block
    BACKGROUND, // plays its idle animation in the background
    RANGE       // untoggled whenever it is disabled
}
#endregion



#region enumerates the possible stock types
public enum ItemStockType
{
    Infinite,
    Monthly,
    Once,
    Weekly
}
#endregion



#region enumerates the possible item types
public enum ItemType
{
    Gift,
    Consumable,
    Equipment
}
#endregion



#region enumerates the keyboard and mouse key types
/// <summary>
/// The values run from 0 to 21 in declaration order; the blank lines only group the members and
/// leave no gaps in the numbering. The last five are bound to no key, so InputManager never raises
/// them.
/// </summary>
public enum KBKeyTypes
{
    OnMouseButtonPressed,

    OnUpArrowKeyPressed,
    OnRightArrowKeyPressed,
    OnLeftArrowKeyPressed,
    OnDownArrowKeyPressed, 

    OnBackspacePressed,
    OnEscapePressed,

    OnEnterPressed,
    OnLCtrlPressed,

    OnAKeyPressed,
    OnHKeyPressed,

    OnScrollPositive,
    OnScrollNegative,
    OnScrollPressed,

    OnSpacePressed,

    OnLTriggerPressed,
    OnRTriggerPressed,

    OnBacklogControllerButton,
    OnCancelPressed,
    OnButtonY,
    OnTab,
    OnTabPressed
}
#endregion



#region enumerates the possible statuses for the knight in a battle
public enum KnightStatuses
{
    NORMAL,
    CHEERED,
    PROTECTED
}
#endregion


#region enumerates the general log leve
/// <summary>
/// Each level ORs a new bit onto the level below it: Error is 1, Exception is 1 | 16 = 17, Warning
/// is 17 | 256 = 273, and Info is 273 | 4096 = 4369. So every level contains all the bits of the
/// lower ones. (level &amp; Exception) == Exception holds for Exception, Warning and Info but not
/// for Error, and Nothing matches no mask.
/// </summary>
public enum LogLevel
{
    Nothing     = 0,

    Error       = 1,
    Exception   = Error     | (Error << 4),

    Warning     = Exception | (Error << 8),
    Info        = Warning   | (Error << 12)
}
#endregion



#region enumerates the possible nav directions
public enum NavDirection
{
    Down,
    Left,
    Right,
    Up
}
#endregion



#region enumerates the possible stat types
public enum PlayerStats
{
    STRENGTH,
    INTELIGENCE,
    CHARISMA
}
#endregion



#region enumerates the possible sprite states
public enum RPGSpriteStates
{
    IDLE,
    ATTACK,
    DEFEND,
    ABILITY,
    HURT,
    KO
}
#endregion



#region enumerates the possible RPG stat buffs
public enum RPGStatBuffs
{
    ATTACK,
    DEFENSE,
    SPEED
}
#endregion



#region enumerates the possible Serena's response types
public enum SERENA_RESPONSE_TYPES
{
    GREETING,
    BUY,
    BYE,
    DESCRIPTION
}
#endregion



#region enumerates the possible save and load request types
public enum SaveLoadType
{
    New,
    Save,
    Load,
    NewGamePlus
}
#endregion


#region enumerates the possible place ids
public enum Scenes
{
    MAIN_MENU,
    TOWN,
    CAMPAIGN,
}
#endregion



#region enumerates the possible side
public enum Sides
{
    LEFT,
    RIGHT
}
#endregion



#region enumerates the possible locations for a specific location
/// <summary>
/// These are pinned 0 to 13 with NONE at 0, while TownLocations puts NONE at 8 and numbers places
/// differently (TAVERN is 10 here, 5 there). Convert between the two enums by name, not by cast.
/// </summary>
public enum SpecificLocations
{
    NONE = 0,
    CLINIC = 1,
    CASTLE_GATE = 2,
    CASTLE_HALL = 3,
    CASTLE_THRONE = 4,
    BARRACKS = 5,
    PLAZA = 6,
    FARM_HOUSE_EXTERIOR = 7,
    FARM_HOUSE_LIVINGROOM = 8,
    FARM_HOUSE_ROOM = 9,
    TAVERN = 10,
    ARCHIVES = 11,
    OUTSKIRTS = 12,
    MARKET = 13
}

#endregion



#region enumerates the possible speech targets
public enum SpeechTargets
{
    SQUIRE,
    KNIGHT,

    SLOT1,
    SLOT2,
    SLOT3
}
#endregion



#region enumerates the possible split character statuses
public enum SplitCharacterStatuses
{
    SHOW,
    HIDDEN
}
#endregion



#region enumerates the possible spot locations
public enum SpotDistance
{
    FAR,
    MID,
    NEAR
}
#endregion



#region enumerates the possible stat types
/// <summary>
/// Environment is pinned to 3, leaving 1 and 2 unnamed, so its stored value stays 3 when members
/// are added after CharacterStat.
/// </summary>
public enum StatType
{
    CharacterStat,
    Environment = 3
}
#endregion



#region enumerates the possible status effects
public enum StatusEffect
{
    Cheered,
    Protected,
    Exhuasted,
    Regeneration,
    Barrier,
    Ferocity,
    Bravado,
    Invulnerable,

    NA,
    ATK,
    DEF,
    ATK_DEF,
    SPD,
    Sleep,
    Stun,
    AttackDown,
    DefenseDown,
    SpeedDown,
    OnHit,
    Poison,
    Wear,
    Dispell,
    Confusion,
    Taunt,
    hp,
    dp,
    sta,
    BravadoBuff,
    SpiritLink,
    ResistanceUp
}
#endregion



#region enumerates the tutorial phases
/// <summary>
/// Values run from 0 in declaration order, so names stop matching numbers after TWENTYFIFTH (25):
/// TWENTYFIRSTHALF is 26, SECONDFIRST 27, SECONDSECOND 28, TWENTYSIXTH 29, and TWENTYEIGHT ends at
/// 31. The SKIP_ phases take 32 to 36, the GIFT_ phases 37 to 46, DAY_2_START_SCENE is 47 and
/// NG_PLUS_TUTORIAL is 48, FIRST_REST 49. Inserting a phase anywhere renumbers everything after it.
/// </summary>
public enum TUTORIAL_PHASES
{
    ZERO, FIRST, SECOND, THRID, FORTH, FIFTH, SIXTH, SEVENTH, EIGHTH, NINTH,
    TENTH, ELEVENTH, TWELFTH, THIRTEENTH, FORTEENTH, FIFTEENTH, SIXTEENTH, SEVENTEENTH, EIGHTEENTH, NINTEENTH,
    TWENTYTH, TWENTYFIRST, TWENTYSECOND, TWENTYTHIRD, TWENTYFORTH, TWENTYFIFTH, TWENTYFIRSTHALF, SECONDFIRST, SECONDSECOND, TWENTYSIXTH, TWENTYSEVENTH, TWENTYEIGHT,

    SKIP_OUT_OF_TAVERN, SKIP_SHOW_SKIP_DIALOG, SKIP_SKIP_TIME, SKIP_BACK_TO_TAVERN, SKIP_TAVERN_SCENE,

    GIFT_GO_TO_FARM,
    GIFT_FARM_VN_SCENE,
    GIFT_CLICK_BESSY,
    GIFT_BESSY_FEEDBACK,
    GIFT_NARRATE_FEEDBACK,
    GIFT_HIGHLIGHT_AMY,
    GIFT_SELECT_GIFT_BUTTON,
    GIFT_SELECT_MILK_GIFT,
    GIFT_RECIEVE_GIFT_VN_SCENE,
    GIFT_END_SCENE_BANTER,

    DAY_2_START_SCENE,
    NG_PLUS_TUTORIAL,
    FIRST_REST
}
#endregion



#region enumerates the possible modes for the talking mouth controller
public enum TalkingMouthModes
{
    DEFAULT,
    NORMAL,
    ANGRY
}
#endregion



#region enumerates a list of stats a character can train
/// <summary>
/// NONE takes 0, so STR is 1 while PlayerStats.STRENGTH and CharacterStat.Strength are 0. A direct
/// cast between them is off by one.
/// </summary>
public enum TargetAfterTrainingStats
{
    NONE,
    STR,
    INT,
    CHA
}
#endregion



#region enumerates the list of Towns locations
/// <summary>
/// Values run 0 to 8 with NONE last, so a default-initialised location is CLINIC. Each member
/// carries a System.ComponentModel.Description string that reflection on the enum field can read;
/// NONE's is the literal "None".
/// </summary>
public enum TownLocations
{
    [System.ComponentModel.Description("infirmaryText")] 
    CLINIC = 0,

    [System.ComponentModel.Description("castleText")]
    CASTLE = 1,

    [System.ComponentModel.Description("barracksText")]
    BARRACKS = 2,

    [System.ComponentModel.Description("plazaText")]
    PLAZA = 3,

    [System.ComponentModel.Description("homeText")]
    FARM_HOUSE = 4,

    [System.ComponentModel.Description("tavernText")]
    TAVERN = 5,

    [System.ComponentModel.Description("archivesText")]
    ARCHIVES = 6,

    [System.ComponentModel.Description("outskirtsText")]
    OUTSKIRTS = 7,

    [System.ComponentModel.Description("None")]
    NONE = 8
}
#endregion



#region enumerates the possible size of toggle enemies
public enum TrainingTypes
{
    NONE,
    LIGHT,
    MEDIUM,
    LARGE
}
#endregion



#region enumerates the possible statuses for visual novel player
public enum VN_STATUSES
{
    STARTING,
    RUNNING,
    ENDIING,
    WAITING_INPUT
}
#endregion
