/*
 * Holds the XML shape of the music-room catalogue and drives the music-room page. The page has
 * fixed category buttons plus one button per song in the selected batch. Init registers the
 * category buttons as an input section and shows batch 0. Each repopulation destroys the song
 * buttons and stacks a new section of song buttons. Every song button shares one art image, which
 * SongButtonData fills when a song is played.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using System.Xml.Serialization;
using ObriTro;

/// <summary>
/// Root element: a sequence of SongBatch elements.
/// </summary>
[XmlRoot("MusicRoomData")]
public class MusicRoomData
{
    [XmlElement("SongBatch")]
    public List<SongBatch> songBatches;
}

/// <summary>
/// A category of songs: categoryName and id are attributes, and each SongItem child is one song.
/// </summary>
[XmlType("SongBatch")]
public class SongBatch
{
    [XmlAttribute("categoryName")]
    public string categoryName;
    [XmlAttribute("id")]
    public int id;
    [XmlElement("SongItem")]
    public List<SongItem> songItems;
}

[XmlType("SongItem")]
public class SongItem
{
    /// <summary>
    /// assetName is the name handed to the sound service; songArtName is the art file's base name
    /// without .png.
    /// </summary>
    [XmlAttribute("assetName")]
    public string assetName;
    [XmlAttribute("songArtName")]
    public string songArtName;
}

public class MusicRoomController : MonoBehaviour
{
    [SerializeField]
    private Transform songPanel;
    [SerializeField]
    private GameObject songButtonObj;
    [SerializeField]
    private Image songArtImage;

    [SerializeField]
    List<GameObject> subGroupCells;

    private List<GameObject> songDataList;

    int currentAlbum;
    private InputManager inputManager;

    private void OnDisable()
    {
        CleanCells();
        DeInitInputManagerSections();
    }

    public void Init()
    {
        songDataList = new List<GameObject>();
        inputManager = GetComponentInParent<InputManager>();
        // The category buttons form the base section that song sections are stacked above.
        InitInputManagerSections(subGroupCells);

        // 0 is matched against batch ids, not list positions.
        PopulateSongs(0);
    }

    public void ButtonPopulateSongs(int albumIDX)
    {
        if (!songDataList.IsNullOrEmpty())
        {
            // Unlike the scenes page, the top section is always removed here once songs exist;
            // PopulateSongs cleans the cells again, which then does nothing.
            inputManager.RemoveToppestSection();
            CleanCells();
        }
        PopulateSongs(albumIDX);
    }

    public void PopulateSongs(int albumIDX)
    {
        CleanCells();

        // The batch is looked up by its id attribute, so ids need not follow file order.
        var batch = GameLoader.Instance.MusicRoomData.songBatches.Find(x => x.id == albumIDX);
        var songList = batch.songItems;

        for (int i = 0; i < songList.Count; i++)
        {
            // The batch's categoryName becomes the button's folder name, which names the subfolder
            // under MusicRoom/Sketches searched for the art.
            InstantiateSongButton(i, batch.categoryName, songList[i].assetName, songList[i].songArtName);
        }

        InitInputManagerSections(songDataList);
    }

    private void CleanCells()
    {
        if (!songDataList.IsNullOrEmpty())
        {
            foreach (var item in songDataList)
            {
                Destroy(item);
            }
            songDataList.Clear();
        }
    }

    private void InstantiateSongButton(int idx, string folderName, string songName, string songArtName)
    {
        GameObject tempPanel = GameObject.Instantiate(songButtonObj, songPanel);
        tempPanel.SetActive(true);
        SongButtonData tempData = tempPanel.GetComponent<SongButtonData>();

        tempData.idx = idx;
        tempData.folderName = folderName;
        tempData.songName = songName;
        tempData.img = songArtName;
        // Every button gets the same image, so the art of the last song played replaces any
        // earlier art.
        tempData.imgComp = songArtImage;

        songDataList.Add(tempPanel);
    }

    public void OpenFolder()
    {
        Application.OpenURL(GetComponentInParent<ExtrasController>().GetMusicFolderPath(true));
    }

    private void InitInputManagerSections(List<GameObject> cells)
    {
        ObriTro.ObriTroUtilities.SetupListNavUpDown(ref cells);

        if (inputManager)
        {
            inputManager.AddSection(cells);
        }
    }

    private void DeInitInputManagerSections()
    {
        if (inputManager)
        {
            inputManager.RemoveSections();
        }
    }
}
