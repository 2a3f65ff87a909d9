/*
 * A single music-room song button. The name label is set on Start. PlaySong starts the track
 * through the sound service and loads matching art from disk into an image shared with the other
 * song buttons. Each button owns the sprite and texture it loaded and frees them once they are no
 * longer displayed.
 */
using UnityEngine;
using System.Collections;
using System.IO;
using System.Collections.Generic;
using UnityEngine.UI;

public class SongButtonData : MonoBehaviour
{
    public int idx;
    public string img;
    public string folderName;
    public string songName;

    public Image imgComp;

    public Text nameText;

    Sprite loadedSprite;

    void Start()
    {
        nameText.text = songName;
    }

    void OnDestroy()
    {
        // The shared image may still be showing this button's sprite after the button is
        // destroyed, so its art is kept while displayed and freed otherwise.
        if (imgComp == null || imgComp.sprite != loadedSprite)
            ReleaseLoadedArt();
    }

    private void ReleaseLoadedArt()
    {
        if (loadedSprite != null)
        {
            // The texture is destroyed along with the sprite because Sprite.Create does not own it
            // and it would otherwise remain in memory.
            Destroy(loadedSprite.texture);
            Destroy(loadedSprite);
            loadedSprite = null;
        }
    }

    public void PlaySong()
    {
        // The art loads asynchronously, so the song can start before its image appears.
        StartCoroutine(GetArtTask(GetSketchFolder(folderName)));
        SoundService.Instance.PlaySong(songName);
    }

    IEnumerator GetArtTask(string directory)
    {
        // For folder OST and image cover, this looks for OST/cover.png under the sketch folder.
        string fileLocation = directory + "/" + img + ".png";
        if (Directory.Exists(directory) && File.Exists(fileLocation))
        {
            WWW www = new WWW("file://"+fileLocation);
            yield return www;
            Texture2D tex = www.texture;
            www.Dispose();
            // Uses the whole texture, with the pivot at the bottom-left corner.
            Sprite spr = Sprite.Create(tex, new Rect(0, 0, tex.width, tex.height), new Vector2(0, 0));
            if (spr)
            {
                // The previous sprite from this button is freed before the new one replaces it.
                ReleaseLoadedArt();
                loadedSprite = spr;
                imgComp.enabled = true;
                imgComp.sprite = spr;
            }
            else
                imgComp.enabled = false;
        }
        else
        {
            // When there is no art file the shared image is left as it was.
            yield return null;
        }
    }
    string GetSketchFolder(string folder)
    {
        string buildPath = Application.dataPath;
        int takeBackAmount = 1;

        takeBackAmount = 1;

        // Uses the same parent-of-dataPath rule as the extras menu: C:/Games/X/X_Data with folder
        // OST gives C:/Games/X/MusicRoom/Sketches/OST.
        string[] candidate = buildPath.Split('/');
        buildPath = "";
        for (int i = 0; i < candidate.Length - takeBackAmount; i++)
        {
            buildPath += candidate[i];
            if (i < candidate.Length - takeBackAmount - 1)
            {
                buildPath += "/";
            }
        }

        buildPath += "/MusicRoom";
        return buildPath + "/Sketches/" + folder;
    }
}
