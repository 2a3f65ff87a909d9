using UnityEngine;
using UnityEngine.UI;

public static partial class SceneBuilders
{
    /// <summary>campaignScene2, the battle: its controllers spawn every unit from prefabs and sprite art
    /// (CampaignPrefabs/Mob ...), engine assets that are not here, so the scene holds nothing.</summary>
    private static void CampaignBattle()
    {
    }

    /// <summary>campaignMapTestScene: the services and the campaign map in its debug mode, which loads the
    /// campaign data itself, with the map, its canvas group, blocking mask, home button and colour preview.</summary>
    private static void CampaignMapTest()
    {
        Services();
        GameObject canvas = Inactive("CampaignMapCanvas");
        canvas.AddComponent<Canvas>();
        var map = canvas.AddComponent<CampaignMap>();
        map.debugMode = true;
        map.previewImage = Child(canvas, "Preview").AddComponent<Image>();
        GameObject mapObject = Child(canvas, "Map");
        Set(map, "m_Map", mapObject);
        Set(map, "m_CanpaignMapCanvasGroup", mapObject.AddComponent<CanvasGroup>());
        Set(map, "m_BlockingMaskImage", Child(canvas, "BlockingMask").AddComponent<Image>());
        Set(map, "m_HomeButton", Child(canvas, "Home").AddComponent<Button>());
        canvas.SetActive(true);
    }
}
