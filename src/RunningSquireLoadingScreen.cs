/*
 * Plays a looping loading animation. It cycles the squire sprites over a fixed duration, scrolls
 * the grass texture sideways each frame, and loops a walking sound until the object is destroyed.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class RunningSquireLoadingScreen : MonoBehaviour
{
    [SerializeField]
    private List<Sprite> squireSprites = new List<Sprite>();

    [SerializeField]
    private float aniamtionDuration = 0.35f;

    [SerializeField]
    private float grassSpeed = 0.70f;

    [SerializeField]
    private Image squireImage;

    [SerializeField]
    private Image grassImage;

    private float animationTime = 0.0f;
    private int currentSpriteIndex = 0;
    private AudioSource walkingSFX;

    protected void Start()
    {
        AudioClip walkSFXClip = BELRENEXSingletonBase<AssetService>.Instance.GetRegularAsset<AudioClip>(AssetBundleConstants.SOUND_ASSETS, "MapWalkSFX", false);
        // Without the clip, no AudioSource is added and OnDestroy has nothing to stop.
        if(walkSFXClip != null)
        {
            this.walkingSFX = this.gameObject.AddComponent<AudioSource>();
            this.walkingSFX.clip = walkSFXClip;
            BELRENEXSingletonBase<SoundService>.Instance.ConfigureAudioSource(this.walkingSFX, false, BELRENEXSingletonBase<SoundService>.Instance.SFXVolume);
            this.walkingSFX.loop = true;
            this.walkingSFX.Play();
        }
    }

    private void OnDestroy()
    {
        if (this.walkingSFX != null)
        {
            this.walkingSFX.Stop();
        }
    }

    protected void Update()
    {
        UpdateSprite(Time.deltaTime);
        // The x offset grows by grassSpeed per second. Example: at the default 0.70 it advances
        // 0.7 UV units each second.
        grassImage.material.mainTextureOffset = new Vector2(grassImage.material.mainTextureOffset.x + grassSpeed * Time.deltaTime, 0f);
    }

    private void UpdateSprite(float deltaTime)
    {
        if(this.squireSprites.Count == 0)
        {
            return;
        }

        this.animationTime += deltaTime;

        // Once elapsed time passes one cycle it restarts at zero, so the frame sequence repeats.
        if(animationTime > this.aniamtionDuration)
        {
            this.animationTime = 0;
        }

        // The elapsed fraction of the cycle picks the frame. Example: 4 sprites, duration 0.35 and
        // 0.2 elapsed gives 0.2 / 0.35 * 4 = 2.28, so frame 2.
        this.currentSpriteIndex = (int)(this.animationTime / this.aniamtionDuration * this.squireSprites.Count);
        squireImage.sprite = this.squireSprites[this.currentSpriteIndex];
    }
}
