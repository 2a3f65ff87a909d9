/*
 * A character part for emotes that reuses CharacterPart unchanged.
 */
using UnityEngine;


public class CharacterEmote : CharacterPart {
}
