/*
 * A town activity that loads vnScene instead of advancing time. It can also pick a random generic
 * talk.
 */
using System.Collections.Generic;
using UnityEngine;

public class TalkActivity : TownActivityBase
{
    public List<GenericTalk> dialogues = new List<GenericTalk>();

    private Girls girlID;

    private void OnEnable()
    {
        girlID = base.GetComponentInParent<GirlController>().GirlID;
    }

    public GenericTalk GetGenericTalk()
    {
        // The integer Random.Range excludes its maximum, and an empty dialogues list throws here.
        return dialogues[Random.Range(0, dialogues.Count)];
    }

    public override void Do()
    {
        SceneService.Instance.LoadScene("vnScene");
    }
}
