using UnityEngine;

public class GirlHeartScript : MonoBehaviour
{
    public ParticleSystem particle;

    [SerializeField] private Transform heartTransform;
    [SerializeField] private Renderer heartRenderer;

    public void Init(GirlData.ArcNumber arcNo, int sortingOrder = -1)
    {
        var main = particle.main;
        var speed = 1.0f;
        var scale = 32;
        switch (arcNo)
        {
            case GirlData.ArcNumber.One:
                speed = 1.2f;
                scale = 52;
                break;
            case GirlData.ArcNumber.Two:
                speed = 1.4f;
                scale = 82;
                break;
            case GirlData.ArcNumber.Three:
                speed = 1.6f;
                scale = 103;
                break;
            case GirlData.ArcNumber.Four:
                speed = 1.8f;
                scale = 118;
                break;
        }

        main.simulationSpeed = speed;
        heartTransform.localScale = new Vector3(scale, scale, scale);
        heartRenderer.material.mainTexture = GetHeartTexture(arcNo);

        if (sortingOrder != -1)
        {
            heartRenderer.sortingOrder = sortingOrder;
        }
    }

    public static Texture GetHeartTexture(GirlData.ArcNumber arcNo)
    {
        var arcstring = arcNo.ToString().ToLower();
        return AssetService.Instance.LoadFromResource("Particles/Textures/", "heart" + arcstring) as Texture;
    }

    public static Color GetHeartColor(GirlData.ArcNumber arcNo)
    {
        switch (arcNo)
        {
            case GirlData.ArcNumber.One:
                return new Color(0.9500f, 0.9900f, 0.0660f);
            case GirlData.ArcNumber.Two:
                return new Color(0.9800f, 0.4800f, 0.1170f);
            case GirlData.ArcNumber.Three:
                return new Color(1.0000f, 0.0000f, 0.7760f);
            case GirlData.ArcNumber.Four:
                return new Color(0.9880f, 0.0040f, 0.1170f);
            default:
                return new Color(0.68f, 0.695f, 0.695f);
        }
    }
}
