/*
 * Holds shared game constants: display layer numbers, login network, device and social codes,
 * friend and account categories, and a way to get a player by slot.
 */
using UnityEngine;
namespace ObriTro
{
    public enum GameLayer
    {
        /// <summary>
        /// Members without a value follow the one before. Scene is 9, Popup2 is 12 and BattleFX is
        /// 29.
        /// </summary>
        Background = 8,
        Scene,
        Navigation,
        Popup1,
        Popup2,
        BattleScene = 28,
        BattleFX          
    }

    public enum NetworkType
    {
        /// <summary>
        /// Because None is -1, Facebook is 0 and Guest is 4.
        /// </summary>
        None = -1,
        Facebook,
        Twitter,
		Gree,
		BELRENEXLive,
		Guest,
    };

    /// <summary>
    /// Byte-backed, so each value fits in one byte.
    /// </summary>
    public enum TYPE_DEVICE : byte
    {
        UNKNOWN = 0,
        IOS = 1,
        ANDROID = 2,
        EMULATOR = 3,
    };

    public enum TYPE_SOCIAL : byte
    {
        UNKNOWN = 0,
        FACEBOOK = 1,
        GAMECENTER = 2
    };

    public interface IGameState 
    {
        Player GetPlayer(int slotID);
    }

    public enum FriendType
    {
        In_BELRENEX = 0,
        Out_BELRENEX = 1,
        In_Game = 2,
        Out_Game =3
    }

    public enum FriendListType
    {
        Normal_Friends = 1,
        SameGameTheme_Friends = 2,
        Tournament_Friends = 3
    }

    public enum AccountType
    {
        Noob = 0,
        Normal = 1,
        VIP = 2,
		Ban = 3,
		Dummy = 4,
        QA = 5,
        GM = 6
    }
}
