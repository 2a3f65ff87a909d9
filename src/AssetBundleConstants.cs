/*
 * Maps bundle tags and character CG names to the lowercase bundle names used on disk. It also
 * reads a text manifest from Resources, on first use, to learn which bundles come in
 * texture-quality variants, and AssetService checks that set before adding a quality suffix to a
 * bundle name. GetVABundleName derives a bundle name from a voice file name.
 * LoadAssetOperationFull wraps an asynchronous asset request that callers poll with IsDone before
 * calling GetAsset. LoadAssetOperationSimulation answers the same calls at once with an object
 * handed to it beforehand.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

/// <summary>
/// Holds referneces to our asset bundles and constants for loading them.
/// </summary>
public static class AssetBundleConstants
{
    /// <summary>
    /// Bundle names whose manifest row is marked "1". The stored value is always true, so only the
    /// presence of a key matters.
    /// </summary>
    private static Dictionary<string, bool> _assetBundleWithVariant;
    public static Dictionary<string, bool> AssetBundleWithVariant
    {
        get
        {
            // The manifest is parsed when the dictionary holds nothing. An empty parse result
            // leads back into this branch, so a manifest without any marked rows is loaded and
            // parsed again on every access.
            if (_assetBundleWithVariant.IsNullOrEmpty())
            {
                // A fresh dictionary must exist before parsing, because
                // ParseRawAssetBundleVariantsManifest adds straight into this field.
                _assetBundleWithVariant = new Dictionary<string, bool>();
                ParseRawAssetBundleVariantsManifest();
            }

            return _assetBundleWithVariant;
        }
    }

    public static readonly string SOUND_ASSETS = "sounds";
    public static readonly string VOICE_ASSETS = "va/partial";
    public static readonly string TEXT_FILES = "textfiles";
    public static readonly string DEMO_ASSETS = "demoresources";
    public static readonly string THUMBS = "spine/thumbs";
    public static readonly string SPRITE_ASSETS = "sprites2";
    public static readonly string SPRITENV_ASSETS = "spritesnv";
    public static readonly string PREFAB_ASSETS = "prefabs";
    public static readonly string ITEMS = "inventoryitems";
    public static readonly string ACT_1_ASSETS = "act1";
    public static readonly string ACT_2_ASSETS = "act2";
    public static readonly string ACT_3_ASSETS = "act3";
    public static readonly string ACT_4_ASSETS = "act4";
    public static readonly string AMELIE_CGS = "ameliecgs";
    public static readonly string KAMALA_CGS = "kamalacgs";
    public static readonly string VEL_CGS = "velcgs";
    public static readonly string BEATRICE_CGS = "beatricecgs";
    public static readonly string GESELLE_CGS = "gesellecgs";
    public static readonly string OTHER_CGS = "cg";
    public static readonly string BACKGROUNDS = "backgrounds";
    public static readonly string CAMPAIGN_SPRITES = "campaignsprites";
    public static readonly string CAMPAIGN_PREFABS = "campaignprefabs";
    public static readonly string VN_SCENES = "vnscenes";
    public static readonly string CAMPAIGN = "campaign";
    public static readonly string FOCUS_OBJ = "focusobjects";

    /// <summary>
    /// Tags without a case below fall through and return an empty string. CAMPAIGN_ASSETS resolves
    /// to the campaign sprite bundle, not the campaign prefab bundle.
    /// </summary>
    public static string GetAssetBundleString(AssetBundleTag tag)
    {
        string returnValue = "";

        switch (tag)
        {
            case AssetBundleTag.SOUND_ASSETS:
                returnValue = AssetBundleConstants.SOUND_ASSETS;
                break;
            case AssetBundleTag.VOICE_ASSETS:
                returnValue = AssetBundleConstants.VOICE_ASSETS;
                break;
            case AssetBundleTag.TEXT_FILES:
                returnValue = AssetBundleConstants.TEXT_FILES;
                break;
            case AssetBundleTag.DEMO_ASSETS:
                returnValue = AssetBundleConstants.DEMO_ASSETS;
                break;
            case AssetBundleTag.SPRITE_ASSETS:
                returnValue = AssetBundleConstants.SPRITE_ASSETS;
                break;
            case AssetBundleTag.PREFAB_ASSETS:
                returnValue = AssetBundleConstants.PREFAB_ASSETS;
                break;
            case AssetBundleTag.ACT_1_ASSETS:
                returnValue = AssetBundleConstants.ACT_1_ASSETS;
                break;
            case AssetBundleTag.ACT_2_ASSETS:
                returnValue = AssetBundleConstants.ACT_2_ASSETS;
                break;
            case AssetBundleTag.ACT_3_ASSETS:
                returnValue = AssetBundleConstants.ACT_3_ASSETS;
                break;
            case AssetBundleTag.ACT_4_ASSETS:
                returnValue = AssetBundleConstants.ACT_4_ASSETS;
                break;
            case AssetBundleTag.AMELIE_CGS:
                returnValue = AssetBundleConstants.AMELIE_CGS;
                break;
            case AssetBundleTag.KAMALA_CGS:
                returnValue = AssetBundleConstants.KAMALA_CGS;
                break;
            case AssetBundleTag.VEL_CGS:
                returnValue = AssetBundleConstants.VEL_CGS;
                break;
            case AssetBundleTag.BEATRICE_CGS:
                returnValue = AssetBundleConstants.BEATRICE_CGS;
                break;
            case AssetBundleTag.GESELLE_CGS:
                returnValue = AssetBundleConstants.GESELLE_CGS;
                break;
            case AssetBundleTag.OTHER_CGS:
                returnValue = AssetBundleConstants.OTHER_CGS;
                break;
            case AssetBundleTag.BACKGROUNDS:
                returnValue = AssetBundleConstants.BACKGROUNDS;
                break;
            case AssetBundleTag.CAMPAIGN_ASSETS:
                returnValue = AssetBundleConstants.CAMPAIGN_SPRITES;
                break;
            case AssetBundleTag.VN_SCENES:
                returnValue = AssetBundleConstants.VN_SCENES;
                break;
        }

        return returnValue;
    }

    /// <summary>
    /// Matches the CG owner name without regard to case, e.g. "Amy" gives AMELIE_CGS and "Giselle"
    /// gives GESELLE_CGS. Any unlisted name falls back to OTHER_CGS, and a null argument throws at
    /// ToLower.
    /// </summary>
    public static AssetBundleTag GetAssetBundleTagFromCGString(string cgString)
    {
        AssetBundleTag returnValue = AssetBundleTag.OTHER_CGS;

        switch (cgString.ToLower())
        {
            case "amy":
                returnValue = AssetBundleTag.AMELIE_CGS;
                break;
            case "beatrice":
                returnValue = AssetBundleTag.BEATRICE_CGS;
                break;
            case "giselle":
                returnValue = AssetBundleTag.GESELLE_CGS;
                break;
            case "kamala":
                returnValue = AssetBundleTag.KAMALA_CGS;
                break;
            case "vel":
                returnValue = AssetBundleTag.VEL_CGS;
                break;
        }

        return returnValue;
    }

    /// <summary>
    /// Reads the TextAsset named AssetBundleVariantsData from a Resources folder. When none exists
    /// it returns an empty string, which parses to no entries.
    /// </summary>
    private static string GetRawAssetBundleVariantsManifest()
    {
        TextAsset AssetBundleVariantsManifest = Resources.Load<TextAsset>("AssetBundleVariantsData");

        if (AssetBundleVariantsManifest != null)
        {
            return AssetBundleVariantsManifest.text;
        }

        return "";
    }

    private static void ParseRawAssetBundleVariantsManifest()
    {
        string[] stringSeparators = new string[] { "\n" };

        string assetBundlesVariantParsedManifest = GetRawAssetBundleVariantsManifest();

        // Splitting on "\n" alone leaves a trailing "\r" when the file has Windows line endings;
        // the Trim below removes it.
        string[] tempRows = assetBundlesVariantParsedManifest.Split(stringSeparators, StringSplitOptions.None);

        for (int i = 0; i < tempRows.Length; ++i)
        {
            // Each row is "name|flag". For example, "act1|1" registers act1, while "act1|0" or a
            // bare "act1" is skipped; fields after the second are ignored.
            string[] assetBundleVariant = tempRows[i].Trim().Split('|');
            if (assetBundleVariant.Length > 1 && assetBundleVariant[1].Equals("1"))
            {
                // Add throws if the same bundle name is marked "1" on two rows.
                _assetBundleWithVariant.Add(assetBundleVariant[0], true);
            }
        }
    }

    /// <summary>
    /// Takes the file name up to the first underscore, e.g. "va/partial/ch1_0042.ogg" gives "ch1".
    /// If the name has no underscore, IndexOf yields -1 and Substring throws; the catch then logs
    /// the path and returns the whole file name.
    /// </summary>
    public static string GetVABundleName ( string path  )
    {
        try {
            string pathname = Path.GetFileName ( path );
            return pathname.Substring ( 0 , pathname.IndexOf ( "_" ) ).Trim () ;
        } catch {
            Debug.LogError ( "Error getting va bundle name: " + path );
            return Path.GetFileName ( path );
        }
    }
}
/// <summary>
/// Polling wrapper around an AssetBundleRequest. The bundle's asynchronous load starts in the
/// constructor, IsDone reports when it has finished, and GetAsset returns the result once it is
/// done.
/// </summary>
public class LoadAssetOperationFull
{
    protected AssetBundle m_bundle;
    protected string m_AssetName;
    protected AssetBundleRequest m_bundleRequest;

    /// <summary>
    /// Leaves the request null, so IsDone reports true and GetAsset returns null. The simulation
    /// subclass is built through this constructor.
    /// </summary>
    public LoadAssetOperationFull()
    {
    }

    public LoadAssetOperationFull(AssetBundle bundle, string assetName)
    {
        m_bundle = bundle;
        m_AssetName = assetName;

        // The load starts here, and a null bundle makes this line throw.
        m_bundleRequest = m_bundle.LoadAssetAsync(m_AssetName);
    }

    /// <summary>
    /// Returns null while the request is still running, when there is no request, or when the
    /// loaded asset is not a T.
    /// </summary>
    public virtual T GetAsset<T>() where T : UnityEngine.Object
    {
        T returnObject = null;

        if (m_bundleRequest != null && m_bundleRequest.isDone)
        {
            returnObject = m_bundleRequest.asset as T;
        }

        return returnObject;
    }

    public virtual bool IsDone()
    {
        // A missing request counts as finished, so a loop waiting on IsDone ends at once and then
        // gets null from GetAsset.
        return m_bundleRequest == null || m_bundleRequest.isDone;
    }
}

// Simulated version of the loader
public class LoadAssetOperationSimulation : LoadAssetOperationFull
{
    /// <summary>
    /// The object that GetAsset returns; it stays null until AddSimulatedObject is called.
    /// </summary>
    private UnityEngine.Object m_SimulatedObject;

    public void AddSimulatedObject(UnityEngine.Object simulatedObject)
    {
        m_SimulatedObject = simulatedObject;
    }

    /// <summary>
    /// Casts the stored object without touching any bundle, so a type mismatch or an unset object
    /// gives null.
    /// </summary>
    public override T GetAsset<T>()
    {
        return m_SimulatedObject as T;
    }

    /// <summary>
    /// Always reports finished, so callers can read the simulated object as soon as they receive
    /// the operation.
    /// </summary>
    public override bool IsDone()
    {
        return true;
    }
}
