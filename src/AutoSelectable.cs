/*
 * Holds a Selectable target together with an isAuto flag, serialized for the Inspector.
 */
using System;
using UnityEngine.UI;

[Serializable]
public class AutoSelectable
{
    public bool isAuto;
    public Selectable obj;
}
