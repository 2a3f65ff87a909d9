/*
 * Makes one small character hop around the walkable area forever. InitChibi picks its sprite and
 * event marker and starts Walk. Walk is a coroutine that waits, picks a random walkable node from
 * the parent BoundaryScript, faces the sprite toward it, tweens the holder there and then starts
 * itself again. During a hop, JumpUp and JumpDown call each other through iTween completion
 * callbacks to bob the image, and the chain stops at the first JumpUp that finds isJumping false.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class WalkAIScript : MonoBehaviour
{
    [SerializeField]private GameObject eventIndicator;
    GameObject charHolder;
    Image charImage;
    BoundaryScript bScript;
    Vector2 currentDestination;
    float currentZRotation;
    bool isJumping = false;

    void OnEnable()
    {
        bScript = GetComponentInParent<BoundaryScript>();
        charImage = GetComponent<Image>();
        // The parent object is what travels between destinations; this object only bobs and tilts
        // inside it.
        charHolder = transform.parent.gameObject;
        currentDestination = new Vector2();
    }

    public void InitChibi(Girls chibi, bool hasEvent = false)
    {
        // A Girls value without a case keeps the image's current sprite.
        switch (chibi)
        {
            case Girls.FARMER:
                charImage.sprite = BELRENEXSingletonBase<AssetService>.Instance.GetRegularAsset<Sprite>(AssetBundleConstants.SPRITENV_ASSETS,"FarmerChibi");
                break;
            case Girls.PRINCESS:
                charImage.sprite = BELRENEXSingletonBase<AssetService>.Instance.GetRegularAsset<Sprite>(AssetBundleConstants.SPRITENV_ASSETS,"PrincessChibi");
                break;
            case Girls.NURSE:
                charImage.sprite = BELRENEXSingletonBase<AssetService>.Instance.GetRegularAsset<Sprite>(AssetBundleConstants.SPRITENV_ASSETS,"NurseChibi");
                break;
            case Girls.WARRIOR:
                charImage.sprite = BELRENEXSingletonBase<AssetService>.Instance.GetRegularAsset<Sprite>(AssetBundleConstants.SPRITENV_ASSETS,"WarriorChibi");
                break;
            case Girls.HANDMAIDEN:
                charImage.sprite = BELRENEXSingletonBase<AssetService>.Instance.GetRegularAsset<Sprite>(AssetBundleConstants.SPRITENV_ASSETS,"HandmaidenChibi");
                break;
            case Girls.NOTGIRL:
                charImage.sprite = BELRENEXSingletonBase<AssetService>.Instance.GetRegularAsset<Sprite>(AssetBundleConstants.SPRITENV_ASSETS,"HughChibi");
                break;
        }

        eventIndicator.SetActive(hasEvent);
        StartCoroutine(Walk());
    }

    private IEnumerator Walk()
    {
        yield return new WaitForSeconds(Random.Range(0.5f,2));
        SpawnRandomPoint();
        // Sets scale x to -1 when the destination lies to the right and to 1 otherwise, so the
        // sprite faces its direction of travel.
        if(charHolder.transform.localPosition.x < currentDestination.x)
        {
            var pos = charImage.transform.localScale;
            pos.x = -1;
            charImage.transform.localScale = pos;
        }

        else
        {
            var pos = charImage.transform.localScale;
            pos.x = 1;
            charImage.transform.localScale = pos;
        }

        isJumping = true;
        JumpUp();
        float time = Random.Range(0.3f,0.7f);
        iTween.MoveTo(charHolder.gameObject,iTween.Hash("islocal", true, "position", (Vector3)currentDestination, "time", time, "easetype", iTween.EaseType.easeInOutCubic));
        // Waits exactly the tween time, so the next hop starts when the character arrives.
        yield return new WaitForSeconds(time);
        isJumping = false;
        StartCoroutine(Walk());
    }

    private void JumpUp()
    {
        if(isJumping)
        {
            // Tilts by a few degrees to the side opposite the last tilt, so the hops rock left and
            // right in turn.
            charImage.GetComponent<RectTransform>().eulerAngles = new Vector3(0,0,currentZRotation > 0 ? Mathf.RoundToInt(Random.Range(-3,-7)) : Mathf.RoundToInt(Random.Range(3,7)));
            var angles = charImage.GetComponent<RectTransform>().eulerAngles;
            // eulerAngles reports 0 to 360, so angles over 180 are made negative; 355 becomes -5,
            // which makes the next hop tilt positive.
            currentZRotation = angles.z > 180 ? angles.z - 360f : angles.z;
            iTween.MoveBy(gameObject, iTween.Hash("amount", new Vector3(0, 0.1f, 0), "time", 0.1f, "easetype", iTween.EaseType.easeInOutCubic, "oncompletetarget", gameObject, "oncomplete", "JumpDown"));
        }
    }

    private void JumpDown()
    {
        iTween.MoveBy(gameObject, iTween.Hash("amount", new Vector3(0, -0.1f, 0), "time", 0.1f, "easetype", iTween.EaseType.easeInOutCubic, "oncompletetarget", gameObject, "oncomplete", "JumpUp"));
    }

    private void SpawnRandomPoint()
    {
        // The int overload of Random.Range excludes its maximum, so the index runs from 0 to
        // Count-1; the list must hold at least one node.
        currentDestination = bScript.walkableNodes[Random.Range(0,bScript.walkableNodes.Count)];
    }
}
