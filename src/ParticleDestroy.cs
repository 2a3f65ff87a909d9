using UnityEngine;

/// <summary>
/// Added to a one-shot particle object: destroys it once its particle system has run its duration.
/// </summary>
public class ParticleDestroy : MonoBehaviour
{
    void Start()
    {
        Destroy(gameObject, GetComponent<ParticleSystem>().main.duration);
    }
}
