// Stand-in for Steamworks.NET (namespace Steamworks) and its SteamManager: Steam is not running here.
// SteamManager.Initialized is false and every call answers failure: false, zero, an invalid handle, no items.
using System;
using UnityEngine;

public class SteamManager : MonoBehaviour
{
    public static bool Initialized { get { return false; } }
}

namespace Steamworks
{
    public enum EResult
    {
        k_EResultOK = 1,
        k_EResultTimeout,
        k_EResultNotLoggedOn,
        k_EResultInsufficientPrivilege,
        k_EResultAlreadyOwned,
        k_EResultAlreadyRedeemed,
    }

    public enum EOverlayToStoreFlag { k_EOverlayToStoreFlag_None }
    public enum EWorkshopFileType { k_EWorkshopFileTypeCommunity }
    public enum ERemoteStoragePublishedFileVisibility { k_ERemoteStoragePublishedFileVisibilityPrivate }

    public struct AppId_t : IEquatable<AppId_t>
    {
        public uint m_AppId;
        public AppId_t(uint value) { m_AppId = value; }
        public bool Equals(AppId_t other) { return m_AppId == other.m_AppId; }
        public override string ToString() { return m_AppId.ToString(); }
    }

    public struct PublishedFileId_t : IEquatable<PublishedFileId_t>
    {
        public ulong m_PublishedFileId;
        public PublishedFileId_t(ulong value) { m_PublishedFileId = value; }
        public bool Equals(PublishedFileId_t other) { return m_PublishedFileId == other.m_PublishedFileId; }
        public override bool Equals(object obj) { return obj is PublishedFileId_t other && Equals(other); }
        public override int GetHashCode() { return m_PublishedFileId.GetHashCode(); }
        public override string ToString() { return m_PublishedFileId.ToString(); }
        public static bool operator ==(PublishedFileId_t a, PublishedFileId_t b) { return a.Equals(b); }
        public static bool operator !=(PublishedFileId_t a, PublishedFileId_t b) { return !a.Equals(b); }
    }

    /// <summary>A call handle; the default one is invalid: no call was made.</summary>
    public struct SteamAPICall_t { public ulong m_SteamAPICall; }

    public struct UGCUpdateHandle_t { public ulong m_UGCUpdateHandle; }

    public struct CreateItemResult_t
    {
        public EResult m_eResult;
        public PublishedFileId_t m_nPublishedFileId;
    }

    public struct SubmitItemUpdateResult_t { public EResult m_eResult; }

    public struct DownloadItemResult_t
    {
        public EResult m_eResult;
        public PublishedFileId_t m_nPublishedFileId;
    }

    /// <summary>Waits for a call's result; with Steam not running no result ever comes.</summary>
    public class CallResult<T>
    {
        public delegate void APIDispatchDelegate(T param, bool bIOFailure);

        public static CallResult<T> Create(APIDispatchDelegate func) { return new CallResult<T>(); }

        public void Set(SteamAPICall_t hAPICall) { }
    }

    public class Callback<T> { }

    public static class SteamUtils
    {
        public static AppId_t GetAppID() { return new AppId_t(0); }
        public static bool IsOverlayEnabled() { return false; }
    }

    public static class SteamFriends
    {
        public static void ActivateGameOverlayToStore(AppId_t nAppID, EOverlayToStoreFlag eFlag) { }
    }

    public static class SteamUserStats
    {
        public static bool SetAchievement(string pchName) { return false; }
        public static bool StoreStats() { return false; }
    }

    public static class SteamUGC
    {
        public static SteamAPICall_t CreateItem(AppId_t nConsumerAppId, EWorkshopFileType eFileType) { return default(SteamAPICall_t); }
        public static bool DownloadItem(PublishedFileId_t nPublishedFileID, bool bHighPriority) { return false; }
        public static uint GetNumSubscribedItems() { return 0; }
        public static uint GetSubscribedItems(PublishedFileId_t[] pvecPublishedFileID, uint cMaxEntries) { return 0; }

        public static bool GetItemInstallInfo(PublishedFileId_t nPublishedFileID, out ulong punSizeOnDisk, out string pchFolder, uint cchFolderSize, out uint punTimeStamp)
        {
            punSizeOnDisk = 0;
            pchFolder = null;
            punTimeStamp = 0;
            return false;
        }

        public static UGCUpdateHandle_t StartItemUpdate(AppId_t nConsumerAppId, PublishedFileId_t nPublishedFileID) { return default(UGCUpdateHandle_t); }
        public static bool SetItemTitle(UGCUpdateHandle_t handle, string pchTitle) { return false; }
        public static bool SetItemDescription(UGCUpdateHandle_t handle, string pchDescription) { return false; }
        public static bool SetItemVisibility(UGCUpdateHandle_t handle, ERemoteStoragePublishedFileVisibility eVisibility) { return false; }
        public static bool SetItemPreview(UGCUpdateHandle_t handle, string pszPreviewFile) { return false; }
        public static bool SetItemContent(UGCUpdateHandle_t handle, string pszContentFolder) { return false; }
        public static SteamAPICall_t SubmitItemUpdate(UGCUpdateHandle_t handle, string pchChangeNote) { return default(SteamAPICall_t); }
    }
}
