/*
 * Computes gallery completion percentages for the whole gallery, one batch or one subgroup by
 * counting the items whose asset names the game data reports as unlocked. Results are truncated,
 * not rounded, and each method returns 0 when gallery or game data is missing.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using ObriTro;

public class ProgressTracker
{
    [System.Serializable]
    public struct ProgressText
    {
        [SerializeField]
        public Text targetText;

        [SerializeField]
        public int id;
    }

    public static int GetGalleryUnlockedProgressByBatch(int batchID) {
        if (GameUtility.GetGalleryData() == null || GameUtility.GetGameData() == null) {
            return 0;
        }

        int TCount = 0;
        int totalCGs = 0;

        foreach (GallerySubGroup subGroup in GameUtility.GetGalleryData().galleryBatches.Find(x => x.id == batchID).gallerySubGroups) {
            foreach (GalleryItem item in subGroup.galleryItems) {
                totalCGs++;
                if (GameUtility.GetGameData().isGalleryUnlocked(item.assetName)) {
                    TCount++;
                }
            }
        }

        // The cast truncates toward zero: 2 of 3 unlocked gives 66.67, which is returned as 66.
        return (int)(((float)TCount / (float)totalCGs) * 100);
    }

    public static int GetGalleryUnlockedProgressBySubGroup(int batchID, int subGroupID) {
        if (GameUtility.GetGalleryData() == null || GameUtility.GetGameData() == null) {
            return 0;
        }

        int TCount = 0;
        // The batch and the subgroup are both looked up by id, not by position.
        GallerySubGroup subGroup = GameUtility.GetGalleryData().galleryBatches.Find(x => x.id == batchID).gallerySubGroups.Find(x => x.id == subGroupID);

        foreach (GalleryItem item in subGroup.galleryItems) {
            if (GameUtility.GetGameData().isGalleryUnlocked(item.assetName)) {
                TCount++;
            }
        }
        
        return (int)(((float)TCount / (float)subGroup.galleryItems.Count) * 100);
    }

    public static int GetGalleryUnlockedProgress() {
        if (GameUtility.GetGalleryData() == null || GameUtility.GetGameData() == null) {
            return 0;
        }

        int TCount = 0;
        int totalCGs = 0;

        // Every item across all batches is counted equally, so batches with more items weigh more
        // in the total.
        foreach (GalleryBatch batch in GameUtility.GetGalleryData().galleryBatches) {
            foreach (GallerySubGroup subGroup in batch.gallerySubGroups) {
                foreach (GalleryItem item in subGroup.galleryItems) {
                    totalCGs++;
                    if (GameUtility.GetGameData().isGalleryUnlocked(item.assetName)) {
                        TCount++;
                    }
                }
            }
        }

        return (int)(((float)TCount / (float)totalCGs) * 100);
    }
}
