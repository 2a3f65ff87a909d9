using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public static partial class SceneBuilders
{
    /// <summary>Where the eight places lie on the town map (map units).</summary>
    private static readonly Dictionary<TownLocations, Vector2> mapNodes = new Dictionary<TownLocations, Vector2>
    {
        { TownLocations.CLINIC, new Vector2(2, 4) },
        { TownLocations.CASTLE, new Vector2(4, 6) },
        { TownLocations.BARRACKS, new Vector2(6, 4) },
        { TownLocations.PLAZA, new Vector2(4, 3) },
        { TownLocations.FARM_HOUSE, new Vector2(0, 0) },
        { TownLocations.TAVERN, new Vector2(5, 1) },
        { TownLocations.ARCHIVES, new Vector2(7, 6) },
        { TownLocations.OUTSKIRTS, new Vector2(9, 0) },
    };

    /// <summary>The town map: its background, the eight place nodes (button, icon, time-of-day sprites, the area
    /// where the girls' chibis walk; each button's arrows go to the nearest node that way, and the game menu lists the
    /// buttons for the map's keys, the plaza's selected first), a road between every two nodes with its walking time (a
    /// quarter hour a map unit, at least half an hour) and its drawn path, and the controller that walks the player's
    /// marker.</summary>
    private static TownBGManager Map(GameObject town, GameObject player)
    {
        GameObject map = Child(town, "Map");
        map.AddComponent<Canvas>();
        var bg = map.AddComponent<TownBGManager>();
        bg.mapBGName = new string[0];
        Set(bg, "bgImage", Child(map, "Background").AddComponent<Image>());

        GameObject chibi = Host.Prefab("Chibi");
        GameObject walker = Child(chibi, "Walker");
        walker.AddComponent<Image>();
        GameObject indicator = Child(walker, "EventIndicator");
        indicator.SetActive(false);
        Set(walker.AddComponent<WalkAIScript>(), "eventIndicator", indicator);

        var nodes = new List<MapNodeController>();
        foreach (KeyValuePair<TownLocations, Vector2> place in mapNodes)
        {
            GameObject go = Child(map, place.Key.ToString());
            go.transform.position = place.Value;
            var node = go.AddComponent<MapNodeController>();
            node.location = place.Key;
            node.PlaceIcon = go.AddComponent<Image>();
            var button = go.AddComponent<Button>();
            button.targetGraphic = node.PlaceIcon;
            UnityEventTools.AddPersistentListener(button.onClick, node.SameNodeSelected);
            Set(go.AddComponent<TimedButtonObject>(), "targetButton", button);
            GameObject area = Child(go, "Area");
            var boundary = area.AddComponent<BoundaryScript>();
            boundary.chibi = chibi;
            boundary.walkableNodes = new List<Vector2> { Vector2.zero };
            nodes.Add(node);
        }

        foreach (MapNodeController node in nodes)
        {
            Vector3 at = node.transform.position;
            Selectable Towards(Vector3 way) => nodes.Where(n => Vector3.Dot(way, n.transform.position - at) > 0).Select(n => n.GetComponent<Button>())
                .OrderByDescending(n => Vector3.Dot(way, n.transform.position - at) / (n.transform.position - at).sqrMagnitude).FirstOrDefault();
            node.GetComponent<Button>().navigation = new Navigation { mode = Navigation.Mode.Explicit, selectOnUp = Towards(Vector3.up),
                selectOnDown = Towards(Vector3.down), selectOnLeft = Towards(Vector3.left), selectOnRight = Towards(Vector3.right) };
        }
        var menu = town.GetComponentInChildren<GameMenuUI>(true);
        Set(menu, "mapButtons", nodes.ConvertAll(n => n.gameObject));
        Selectable plaza = nodes.Find(n => n.location == TownLocations.PLAZA).GetComponent<Button>();
        Set(menu, "mapNavStartProfile", new NavStartProfile(plaza, plaza, plaza, plaza));

        var paths = map.AddComponent<MapPathsHandler>();
        for (int i = 0; i < nodes.Count; i++)
        {
            for (int j = i + 1; j < nodes.Count; j++)
            {
                Vector3 from = nodes[i].transform.position, to = nodes[j].transform.position;
                var path = new MapPath(nodes[i], nodes[j], Mathf.Max(30, Mathf.RoundToInt(Vector3.Distance(from, to)) * 15));
                paths.AddPath(path);
                nodes[i].Paths.Add(path);
                nodes[j].Paths.Add(path);
                var road = map.AddComponent<iTweenPath>();
                road.pathName = path.name;
                road.nodes = new List<Vector3> { from, to };
            }
        }

        var controller = map.AddComponent<TownMapUIController>();
        controller.playerIcon = player;
        GameObject crumbs = Child(map, "Crumbs");
        GameObject crumb = Child(crumbs, "Crumb");
        crumb.AddComponent<Image>();
        crumb.SetActive(false);
        Set(controller, "trailCrumbObj", crumb);
        Set(controller, "crumbsParent", crumbs.transform);
        Set(controller, "crumbDistance", 0.5f);
        return bg;
    }
}
