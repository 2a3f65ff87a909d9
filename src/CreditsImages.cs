using UnityEngine;

/// <summary>
/// A pooled credits-image block: each credits row instantiates Row, and each logo in it Logo.
/// </summary>
public class CreditsImages : MonoBehaviour
{
    public GameObject Row, Logo;
}
