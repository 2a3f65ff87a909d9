/*
 * Builds Spine runtime assets from in-memory atlas text, skeleton binary bytes and textures
 * instead of editor assets. CreateSkeletonDataAsset chains the two steps: CreateAtlasAsset makes
 * one tinted material per texture and parses the atlas, then CreateSkeletonData wraps that single
 * atlas, applies scale and mix times, and loads the skeleton.
 */
using System.Collections.Generic;
using Spine.Unity;
using UnityEngine;
using Spine;

public class ManualSpineLoader
{
    /// <summary>
    /// Initialize the arguments atlasText and skelText based on the corresponding files in StreamingAssets. Currently this code supports only the binary file format.
    /// </summary>
    public static SkeletonDataAsset CreateSkeletonDataAsset(string atlasText, byte[] skelText, Texture[] texture, string shaderName, Color color, List<SpineAnimationMixData> mixData)
    {
        AtlasAsset atlasAsset = CreateAtlasAsset(atlasText, texture, shaderName, color);
        return CreateSkeletonData(skelText, new AtlasAsset[] { atlasAsset }, mixData);
    }

    public static AtlasAsset CreateAtlasAsset(string data, Texture[] texture, string shaderName, Color color)
    {
        AtlasAsset atlasAsset = ScriptableObject.CreateInstance<AtlasAsset>();
        atlasAsset.Clear();

        atlasAsset.m_atlasText = data;
        atlasAsset.materials = new Material[texture.Length];
        // Materials follow texture order, one per texture, and all use the same shader name and
        // tint colour.
        for (int i = 0; i < texture.Length; i++)
        {
            Material atlasMaterial = new Material(Shader.Find(shaderName));
            atlasMaterial.color = color;
            atlasMaterial.mainTexture = texture[i];
            atlasAsset.materials[i] = atlasMaterial;
        }

        atlasAsset.GetAtlas();

        return atlasAsset;
    }

    public static SkeletonDataAsset CreateSkeletonData(byte[] data, AtlasAsset[] atlasAssets, List<SpineAnimationMixData> mixDuration)
    {
        // Scale 0.01 maps Spine units to Unity units, so a 100-unit bone reads as 1 unit; the
        // scale is set again on the field after Clear.
        SkeletonDataAsset skeletonDataAsset = SkeletonDataAsset.CreateRuntimeInstance(data, atlasAssets, false, 0.01f);
        skeletonDataAsset.Clear();
        skeletonDataAsset.scale = 0.01f;
        // Pairs without an entry blend over 0.3 seconds. Each listed from/to pair overrides that
        // time, and a null list keeps only the default.
        skeletonDataAsset.GetAnimationStateData().defaultMix = .3f;

        if (mixDuration != null)
        {
            foreach (SpineAnimationMixData mixData in mixDuration)
            {
                skeletonDataAsset.GetAnimationStateData().SetMix(mixData.fromAnimation, mixData.toAnimation, mixData.mixDuration);
            }
        }

        skeletonDataAsset.GetSkeletonData(true);
        return skeletonDataAsset;
    }
}
