/*
 * Holds the XML-serialized gallery catalogue: batches hold subgroups, and subgroups hold items.
 * AppendData merges a second catalogue into this one level by level, adding whatever is missing
 * and never replacing or removing existing entries.
 */
using System.Collections.Generic;
using System.Xml.Serialization;
using UnityEngine;

[XmlRoot("GalleryData")]
public class GalleryData
{
    [XmlElement("GalleryBatch")]
    public List<GalleryBatch> galleryBatches;

    /// <summary>
    /// Batches count as the same when both name and id match. A new batch is added by reference,
    /// and a matching batch merges in its subgroups.
    /// </summary>
    public void AppendData(GalleryData target)
    {
        foreach (GalleryBatch batch in target.galleryBatches)
        {
            if (!galleryBatches.Exists(x => x.Equal(batch)))
            {
                Debug.Log("No batch " + batch.categoryName + " in target desu");
                galleryBatches.Add(batch);
            }
            else
            {
                galleryBatches.Find(x => x.Equal(batch)).AppendData(batch.gallerySubGroups);
            }
        }
    }
}

[XmlType("GalleryBatch")]
public class GalleryBatch
{
    [XmlAttribute("categoryName")]
    public string categoryName;
    [XmlAttribute("id")]
    public int id;
    [XmlElement("GallerySubGroup")]
    public List<GallerySubGroup> gallerySubGroups;

    /// <summary>
    /// Performs the same merge one level down, matching subgroups on group name and id.
    /// </summary>
    public void AppendData(List<GallerySubGroup> target)
    {
        foreach (GallerySubGroup subGroup in target)
        {
            if (!gallerySubGroups.Exists(x => x.Equal(subGroup)))
            {
                Debug.Log("No batch " + subGroup.groupName + " in target desu");
                gallerySubGroups.Add(subGroup);
            }
            else
            {
                gallerySubGroups.Find(x => x.Equal(subGroup)).AppendData(subGroup.galleryItems);
            }
        }
    }

    public bool Equal(GalleryBatch comp)
    {
        return this.categoryName == comp.categoryName && this.id == comp.id;
    }
}

[XmlType("GallerySubGroup")]
public class GallerySubGroup
{
    [XmlAttribute("groupName")]
    public string groupName;
    [XmlAttribute("id")]
    public int id;
    [XmlElement("GalleryItem")]
    public List<GalleryItem> galleryItems;

    /// <summary>
    /// Items are only added, never updated. An item equal on all three fields is skipped, so an
    /// item with a changed thumbnail is added as a second item with the same asset name.
    /// </summary>
    public void AppendData(List<GalleryItem> target)
    {
        foreach (GalleryItem item in target)
        {
            if (!galleryItems.Exists(x => x.Equal(item)))
            {
                Debug.Log("No item " + item.assetName + " in target desu");
                galleryItems.Add(item);
            }
        }
    }
    public bool Equal(GallerySubGroup comp)
    {
        return this.groupName == comp.groupName && this.id == comp.id;
    }
}

[XmlType("GalleryItem")]
public class GalleryItem
{
    [XmlAttribute("assetName")]
    public string assetName;
    [XmlAttribute("thumbnailName")]
    public string thumbnailName;
    [XmlAttribute("itemType")]
    public string itemType;

    public bool Equal(GalleryItem comp)
    {
        return this.assetName == comp.assetName && this.thumbnailName == comp.thumbnailName && itemType == comp.itemType;
    }

    /// <summary>
    /// Parses the itemType string as the enum's number, so "1" gives CG. Null or empty text falls
    /// back to BACKGROUND, and non-numeric text makes int.Parse throw.
    /// </summary>
    public VNGalleryItemType ItemType
    {
        get
        {
            if (!string.IsNullOrEmpty(this.itemType))
            {
                return (VNGalleryItemType)int.Parse(this.itemType);
            }
            return VNGalleryItemType.BACKGROUND;
        }
    }

    public enum VNGalleryItemType
    {
        BACKGROUND,
        CG,
        FOCUSOBJECT
    }
}
