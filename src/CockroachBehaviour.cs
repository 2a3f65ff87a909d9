/*
 * Each time this object is enabled, it runs the base listener setup, then hands it the shake time
 * and amount serialized here.
 */
using System;
using UnityEngine;
using Spine;
using Spine.Unity;
using Random = UnityEngine.Random;

public class CockroachBehaviour : SpineEventListenerBase
{
    [SerializeField] private float shakeTime;
    [SerializeField] private float shakeAmount;
    public override void OnEnable()
    {
        base.OnEnable();
        SetupCameraShake(shakeTime,shakeAmount);
    }
}
