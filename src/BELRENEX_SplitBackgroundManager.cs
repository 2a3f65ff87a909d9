/*
 * Extends split backgrounds with tags and a time of day. YYMBGObject carries the tags and forwards
 * a day status to the TimedLocationObjectHolder on its background object. The manager swaps
 * backgrounds, moves the new one onto the VN stage layer and sets its time, and resolves tags to
 * entries of BELRENEX_BG_List through a tag index that is built lazily.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

[Serializable]
public class YYMBGObject : SplitBGObject
{
    [SerializeField]
    protected List<string> tags;

    protected DayStatuses timeToDisplay;
    public string[] Tags{
		get { 
			return tags.ToArray();
		}
    }
	public DayStatuses TimeToDisplay
    {
        get{
            return timeToDisplay;
        }
    }	

	public YYMBGObject(string name, string path) : base(name, path)
	{
		this.name = name;
		this.path = path;
	}

    /// <summary>
    /// Keeps the current day status unless the text contains Afternoon or Evening; "Park Evening"
    /// yields EVENING, while "Park Morning" yields whatever status is current.
    /// </summary>
    public DayStatuses ParseDayTime(string toSet)
	{
		DayStatuses statusToSet = DataContainerBase<TimeDataContainer> .Instance.CurrentDateTime.DayStatus;
		if (toSet.Contains("Afternoon"))
		{
			statusToSet = DayStatuses.AFTERNOON;
		}
		else if (toSet.Contains("Evening"))
		{
			statusToSet = DayStatuses.EVENING;
		}

		return statusToSet;
    }

    public void Init()
    {
        Init(TimeToDisplay);
    }

    public void Init(DayStatuses dayTime){
        TimedLocationObjectHolder toSet = BG_Object.GetComponent<TimedLocationObjectHolder>();

	    if(toSet != null)
	        toSet.Init(dayTime);
    }

}

public class BELRENEXSplitBackgroundManager : SplitBackgroundManager {

	private class TagSet{
		private string tag = "";
		public string Tag{
			get { return tag; }
		}
		private int index = -1;
		public int Index{
			get { return index; }
		}

		public TagSet(string _tag, int _index){
			tag = _tag;
			index = _index;
		}
	}
    [SerializeField]
    protected List<YYMBGObject> BELRENEX_BG_List = new List<YYMBGObject>();
	private List<TagSet> tagSet = new List<TagSet>();

    public bool SwapBackground(GameObject bgObject, DayStatuses dayStatus){
		bool sBG = SwapBackground(bgObject);
        // Layer and time are set only when the base swap succeeds, and the base result is returned
        // unchanged.
        if (sBG) {
			TimedLocationObjectHolder toSet = ActiveSplitBackground.GetComponent<TimedLocationObjectHolder> ();

			ActiveSplitBackground.gameObject.SetLayerRecursively (VNManager.Instance.StageLayer);

			if (toSet != null) {
				toSet.Init(dayStatus);
			}
        }
        return sBG;
    }

	public override bool SwapBackground(GameObject bgObject)
    {
		return base.SwapBackground(bgObject);
    }

	public void BuildTags()
	{
		tagSet.Clear();
		for (int i = 0; i < BELRENEX_BG_List.Count; i++) {
			string[] tagsToAdd = BELRENEX_BG_List [i].Tags;
			for (int t = 0; t < tagsToAdd.Length; t++) {
				// Each tag maps to the first list index that carries it; later duplicates are
				// skipped.
				if (tagSet.Count == 0 || tagSet.Exists (x => x.Tag == tagsToAdd [t]) == false) {
					tagSet.Add (new TagSet (tagsToAdd [t], i));
				}
			}
		}
	}

	public YYMBGObject GetBGByTag(string tag)
	{
		// The index is built only while it is empty, so entries added to BELRENEX_BG_List afterwards
		// are not seen until BuildTags runs again.
		if (tagSet.Count == 0) {
			BuildTags ();
		}
			
		TagSet t = tagSet.Find (x => x.Tag.Equals (tag));

		if (t != null) {
			return BELRENEX_BG_List [t.Index];
		}

		Debug.LogWarning ("No BGs found with tag " + tag);

		return null;
	}

	public static string GetDayStatusSuffix(bool addSpace){
		string suffix = "";

		switch (DataContainerBase<TimeDataContainer>.Instance.CurrentDateTime.DayStatus) {
		case DayStatuses.MORNING:
			suffix = "Morning";
			break;
		case DayStatuses.AFTERNOON:
			suffix = "Afternoon";
			break;
		case DayStatuses.EVENING:
			suffix = "Evening";
			break;
		}

		// A status outside the three cases gives an empty suffix, or a lone space when addSpace is
		// set.
		if (addSpace)
			suffix = " " + suffix;

		return suffix;
	}

}
