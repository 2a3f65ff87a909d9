/*
 * Wraps one eye part and swaps its sprite for a directional variant, loaded by name through the
 * asset service. The part's current sprite name is the base of that name.
 */
using UnityEngine;
using System;

[Serializable]
public class EyeObject
{
    [SerializeField] protected EyePos eyePosition;
    [SerializeField] protected EyeDirections currentDirection;
    [SerializeField] protected CharacterPart eyeObject;
    protected string partRoot;
    public string objName = "Eye";

    public EyeObject(EyePos _pos, CharacterPart part, string root)
    {
        eyePosition = _pos;
        eyeObject = part;
        partRoot = root;
        objName = "Eye" + eyePosition.ToString();
    }

    public void SetDirection(EyeDirections newDirection)
    {
        // Without the asset service the call does nothing, not even storing the new direction.
        if (BELRENEXSingletonBase<AssetService>.Instance == null)
        {
            return;
        }
        currentDirection = newDirection;
        var baseSpriteName = eyeObject.CurrentPartSpriteName;
        var directionSuffix = "";
        // The suffix is mirrored: LEFT loads base+"R", RIGHT loads base+"L", and any other
        // direction loads the plain base name. If the sprite is not found, the eye is left
        // unchanged.
        if (currentDirection == EyeDirections.LEFT)
        {
            directionSuffix = "R";
        }
        else if (currentDirection == EyeDirections.RIGHT)
        {
            directionSuffix = "L";
        }
        var eyeSprite = BELRENEXSingletonBase<AssetService>.Instance.GetRegularAsset<Sprite>(partRoot, baseSpriteName + directionSuffix, false, AssetUse.DEFAULT);
        if (eyeSprite != null)
        {
            eyeObject.SetSprite(eyeSprite, false, 0f);
        }
    }
}
