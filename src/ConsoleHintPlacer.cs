using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Hint controller to be attached to Popup, use this to set up the Exact places where you want your console button hints to be placed.
/// </summary>
[RequireComponent(typeof(InputManager))]
public class ConsoleHintPlacer : MonoBehaviour
{
    public List<ConsoleHintPlaces> places;
}

[Serializable]
public class ConsoleHintPlaces
{
    public KBKeyTypes keyType;
    public Image hintImg;
}
