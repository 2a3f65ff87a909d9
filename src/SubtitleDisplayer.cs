using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows an SRT subtitle text on its Text, block by block, timed from the moment Begin starts.
/// </summary>
public class SubtitleDisplayer : MonoBehaviour
{
    public Text text;

    [HideInInspector]
    public string Subtitle;

    public IEnumerator Begin()
    {
        SRTParser parser = new SRTParser();
        parser.Load(Subtitle);
        float startTime = Time.time;
        SubtitleBlock block;
        while ((block = parser.GetForTime(Time.time - startTime)) != null)
        {
            text.text = block.Text;
            yield return null;
        }
        text.text = string.Empty;
    }
}
