/*
 * Central loader singleton. For typed assets it checks an optional per-bundle cache, then, for
 * sprites and audio clips only, a file in the mod folder, then the named asset bundle and finally
 * the demo bundle, logging an error when all of them fail. Bundle names are lowercased on the
 * synchronous path and get a texture-quality suffix when the variants manifest lists them. Bundles
 * are opened from StreamingAssets on first use and kept in m_bundles until UnloadAllBundles. Text
 * assets come only from mod files, with the result supplied by ModService's LoadFile callback.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.SceneManagement;
using AssetBundles;
using UnityEngine.UI;

public class AssetService : BELRENEXSingletonBase<AssetService>
{
	/// <summary>
	/// Opened bundles keyed by their final name. A bundle that failed to open is stored as null, so
	/// later requests get null at once, with no new attempt or error log, until UnloadAllBundles
	/// clears the map.
	/// </summary>
	private Dictionary<string, AssetBundle> m_bundles = new Dictionary<string, AssetBundle>();
	/// <summary>
	/// Asset cache keyed first by the bundle name exactly as the caller spelled it, then by asset
	/// name. Only GetRegularAsset with cacheAsset set adds to it, and ClearAssetBundleCache must
	/// use the same spelling.
	/// </summary>
	private Dictionary<string, Dictionary<string, UnityEngine.Object>> m_CachedAssets = new Dictionary<string, Dictionary<string, UnityEngine.Object>>();

	public bool m_SimulateAssetBundleInEditor;

	Regex voiceRegex;

	void Awake()
	{
		// Matches "CH", then digits, then "S" anywhere in a voice file name and captures the
		// digits, e.g. "X_CH12S_003" captures "12". The regex is built in Awake, so voice lookups
		// need Awake to have run.
		voiceRegex = new Regex(@"CH(\d+)S");
	}

	/// <summary>
	/// Loads straight from a Resources folder, with no bundle, mod or cache lookup. When nothing
	/// exists at the path it logs an error and returns null.
	/// </summary>
	public T GetRegularAsset<T>(string path) where T : UnityEngine.Object {
        T file = Resources.Load<T>(path);

        if (file == null)
            Debug.LogError("ASSET DOES NOT EXIST!: " + path);

        return file;
    }

    public ResourceRequest GetRegularAssetRequest(string path) {
            return Resources.LoadAsync(path);
    }

    public AudioClip GetVoiceFileAsset(string resourceName, string characterName)
    {
        if (string.IsNullOrEmpty(resourceName))
        {
            D.Error("ERROR TRYING TO LOAD VOICE FILE WITH NO RESOURCE NAME");
            return null;
        }

        Match match = voiceRegex.Match(resourceName);
        int chapter = 0;

        // Rejects names without the marker and names whose digits do not fit an int; for example,
        // "X_CH99999999999S" fails TryParse and returns null.
        if (!match.Success || match.Groups.Count <= 1 || !int.TryParse(match.Groups[1].Value, out chapter))
        {
            D.Error("ERROR TRYING TO LOAD INVALID VOICE FILE NAME: " + resourceName);
            return null;
        }

        string bundleName = "";
        bundleName = "vf";
        
        // LoadObjectFromBundle lowercases the name and may add a quality suffix to "vf".
        UnityEngine.Object tempObj = this.LoadObjectFromBundle<UnityEngine.Object>(bundleName.ToLower(), resourceName);

        if(tempObj == null)
        {
            tempObj = this.LoadObjectFromBundle<UnityEngine.Object>(AssetBundleConstants.DEMO_ASSETS, resourceName);

            if(tempObj == null)
            {
                D.Error("LOADING ASSETS THAT DOES NOT EXISTS EVEN IN DEMO ASSETS: VOICE FILE:" + resourceName);
            }

        }

        // An object that is not an AudioClip comes back as null.
        return tempObj as AudioClip;
    }

	/// <summary>
	/// Get an asset from the specified bundle. Returns default(T) if the bundle or asset doesn't exist.
	/// </summary>
	public T GetRegularAsset<T>(string bundleName, string assetName, bool cacheAsset = false, AssetUse assetUse = AssetUse.DEFAULT) where T : UnityEngine.Object {
        // A cached entry returns at once, skipping the mod folder and bundles. If that entry is
        // not a T, the result is null rather than a fresh load.
        if (m_CachedAssets.ContainsKey(bundleName)) {
            if (m_CachedAssets[bundleName].ContainsKey(assetName)) {
                return m_CachedAssets[bundleName][assetName] as T;
            }
        }
		
		T file = null;
		Type assetType = typeof(T);

        // Sprites use the bundle name as a subfolder under the mod images folder, while audio
        // clips use only the asset name.
        if (assetType == typeof(Sprite)) {

            Sprite customAsset = TryLoadSpriteExternally(Path.Combine(bundleName, assetName)) as Sprite;
            file = customAsset as T;
        }
        else if (assetType == typeof(AudioClip)) {

            AudioClip customAsset = TryLoadAudioClipExternally(assetName) as AudioClip;
            file = customAsset as T;
        }

        if (file == null) {

            file = LoadObjectFromBundle<T>(bundleName, assetName);
        }

        if (file == null) {

            file = LoadObjectFromBundle<T>(AssetBundleConstants.DEMO_ASSETS, assetName);

            if (file == null) {
                D.Error("LOADING ASSETS THAT DOES NOT EXISTS EVEN IN DEMO ASSETS: " + assetName);
            }
        }

        // Nulls are never cached, so a missing asset is searched for again on every call. An
        // existing entry is kept rather than overwritten.
        if (cacheAsset && file != null) {
            if (m_CachedAssets.ContainsKey(bundleName)) {
                if (!m_CachedAssets[bundleName].ContainsKey(assetName)) {
                    m_CachedAssets[bundleName].Add(assetName, file);
                }
            }
            else {
                Dictionary<string, UnityEngine.Object> tempDictonary = new Dictionary<string, UnityEngine.Object>();
                tempDictonary.Add(assetName, file);
                m_CachedAssets.Add(bundleName, tempDictonary);
            }
        }

        return file;
    }

	/// <summary>
	/// Returns text only from a mod file. With no mod service or no matching file the result is
	/// null, not the empty string it starts with. An empty bundle name makes the asset name alone
	/// the relative path.
	/// </summary>
	public string GetRegularAsset (string bundleName, string assetName, bool cacheAsset = false, AssetUse assetUse = AssetUse.DEFAULT)
	{
		string file = "";


		if(!string.IsNullOrEmpty(bundleName))
		{
			file = TryLoadTextExternally(Path.Combine(bundleName, assetName), assetUse);
		}
		else
		{
			file = TryLoadTextExternally(assetName, assetUse);
		}

		return file;
	}

	/// <summary>
	/// Resolves the path under ModInstallPath. Existence is checked on the path without extension,
	/// but the file read has ".xml" added. The method returns whatever the LoadFile callback
	/// assigned before LoadFile returned, and null otherwise.
	/// </summary>
	public string TryLoadXMLExternally ( string path  )
	{

		string ret = null;
		if ( ModService.Instance != null )
		{
			path = Path.Combine ( ModService.Instance.ModInstallPath , path );
		}
		else
		{
			return ret;
		}
		
		if(ModService.Instance.FileExists(path) )
		{
			Debug.Log ( "Trying to load from " + path );
			string extension = ".xml";
			ModService.Instance.LoadFile ( path + extension , null , ( WWW loader ) => 
					{
						ret = loader.text;
					}
				);

		}

		return ret;
	}

	public string TryLoadTextExternally ( string path  , AssetUse assetUse = AssetUse.DEFAULT )
	{
		string ret = null;

		string filepath = "";
		if ( ModService.Instance != null )
		{
			// The use picks the base folder, paired with a relative path for GetPathToUse.
			// Expressions and greetings have their own folders with Characters or Greetings paths;
			// campaign and default use the mod install root.
			if(assetUse == AssetUse.EXPRESSION)
            {
				filepath = Path.Combine(ModService.Instance.CharacterExpressionsPath, path);
				filepath = ModService.Instance.GetPathToUse(filepath, Path.Combine("Characters", path));
            }
			else if (assetUse == AssetUse.GREETINGS)
			{
				filepath = Path.Combine(ModService.Instance.CharacterGreetingPath, path);
				filepath = ModService.Instance.GetPathToUse(filepath, Path.Combine("Greetings", path));
			}
			else if(assetUse == AssetUse.CAMPAIGN)
			{
				filepath = Path.Combine(ModService.Instance.ModInstallPath, path);
				filepath = ModService.Instance.GetPathToUse(filepath, path);
			}
			else
			{
				// Every case-sensitive occurrence of the vnscenes bundle name becomes the VNScenes
				// folder name, e.g. "vnscenes/intro" becomes "VNScenes/intro".
				path = path.Replace(AssetBundleConstants.VN_SCENES, "VNScenes");
                filepath = Path.Combine(ModService.Instance.ModInstallPath, path);
                filepath = ModService.Instance.GetPathToUse(filepath, path);
            }
			
		}
		else
		{
			return ret;
		}
		
		// Works like the XML loader: the check runs without an extension, the file is read with
		// ".txt", and the callback sets the result.
		if(ModService.Instance.FileExists(filepath) )
		{
			Debug.Log ( "Trying to load from " + filepath);
			string extension = ".txt";
			ModService.Instance.LoadFile ( filepath + extension , null , ( WWW loader ) => 
				{
					ret = loader.text;
				}
			);

		}

		return ret;

	}

	/// <summary>
	/// Loads a ".png" from the mod images folder and wraps the whole texture in a sprite with a
	/// centred pivot, e.g. a 512x256 texture gives Rect(0, 0, 512, 256) and pivot (0.5, 0.5).
	/// Returns null when there is no mod service, no file or no texture.
	/// </summary>
	public Sprite TryLoadSpriteExternally ( string path )
	{
		Sprite ret = null;

		string filepath = "";
		if ( ModService.Instance != null )
		{
			filepath = Path.Combine ( ModService.Instance.ImagesPath , path );
			filepath = ModService.Instance.GetPathToUse(filepath, Path.Combine("Images", path));
        }
		else
		{
			return ret;
		}
		
		if(ModService.Instance.FileExists(filepath) )
		{
			Debug.Log ( "Trying to load from " + filepath);
			string extension = ".png";
			ModService.Instance.LoadFile ( filepath + extension , null , ( WWW loader ) => 
				{

					Texture2D loadedTexture = loader != null ? loader.texture : null;
					if(loadedTexture != null)
					{

						ret = Sprite.Create(loadedTexture , 
											new Rect(0f, 0f, (float)loadedTexture.width, (float)loadedTexture.height),
											new Vector2(0.5f,0.5f)
											);
					}
				}
			);

		}

		return ret;

	}

	/// <summary>
	/// Loads an ".ogg" from the mod sound folder through the loader's GetAudioClip. Returns null
	/// when there is no mod service or no file.
	/// </summary>
	public AudioClip TryLoadAudioClipExternally ( string path )
	{

		AudioClip ret = null;
		string filepath = "";
		if ( ModService.Instance != null )
		{
			filepath = Path.Combine ( ModService.Instance.CustomSoundAssetsFolder , path );
			filepath = ModService.Instance.GetPathToUse(filepath, Path.Combine("Sounds", path));
		}
		else
		{
			return ret;
		}
		
		if(ModService.Instance.FileExists(filepath) )
		{
			Debug.Log ( "Trying to load from " + filepath);
			string extension = ".ogg";
			ModService.Instance.LoadFile ( filepath + extension , null , ( WWW loader ) => 
				{
					if(loader != null)
					{
						ret = loader.GetAudioClip ();
					}
				}
			);

		}

		return ret;

	}

	/// <summary>
	/// Unloads all assets that are no longer in use.
	/// 
	/// WARNING: this is a VERY slow method and should NEVER be called during actual gameplay.
	/// Instead you should unload assets in a section of the game where a delay is acceptable.
	/// 
	/// IMPORTANT: this method does not actually remove the asset from memory.  Instead you need to make
	/// sure the object has no outstanding references - including ones that you don't know about - for
	/// an item to be removed from memory.
	/// </summary>
	public void UnloadUnusedAssetsFromResource(bool IncludeBundles = false)
    {
		// Bundles are unloaded with false, so objects already loaded from them stay alive until
		// nothing references them.
		if(IncludeBundles)
		{
			UnloadAllBundles(false);
		}

		Resources.UnloadUnusedAssets();
		// Collects, waits for finalizers, then collects again, so objects released only by
		// finalizers are reclaimed in the second pass.
		System.GC.Collect();
		System.GC.WaitForPendingFinalizers();
		System.GC.Collect();
	}

    public UnityEngine.Object LoadFromResource(string filePath, string fileName)
    {
        // Adds a separator unless the folder is empty or already ends in '/', so ("ui", "button")
        // and ("ui/", "button") both load "ui/button".
        if (filePath != string.Empty &&
            filePath[filePath.Length - 1] != '/')
        {
            filePath += "/";
        }

        UnityEngine.Object newObject = Resources.Load(filePath + fileName);

        if (newObject == null)
        {
            D.Error("LOADING ASSETS THAT DOES NOT EXISTS EVEN IN RESOURCE FOLDER: " + filePath + fileName);
        }

        return newObject;
    }

	/// <summary>
	/// Appends the texture quality variant (sd, fhd or uhd) to the name of a bundle that has variants.
	/// </summary>
	private string PostProcessBundleVariantName(string bundle)
	{
		if (AssetBundleConstants.AssetBundleWithVariant.ContainsKey (bundle)) {

			// Quality comes from PlayerPrefs and defaults to HIGH. LOW gives ".sd", HIGH gives
			// ".fhd" and any other level gives ".uhd", e.g. "act1" at LOW becomes "act1.sd". The
			// manifest lookup is case-sensitive.
			int textureQualityLevel = PlayerPrefs.GetInt (GameData.PLAYER_PREFS_VERSION + "TextureQualityLevel", (int)GameQualitySettings.GraphicsQualityLevel.HIGH);
			if ((GameQualitySettings.GraphicsQualityLevel)textureQualityLevel == GameQualitySettings.GraphicsQualityLevel.LOW)
				bundle += ".sd";
			else if ((GameQualitySettings.GraphicsQualityLevel)textureQualityLevel == GameQualitySettings.GraphicsQualityLevel.HIGH)
				bundle += ".fhd";
			else
				bundle += ".uhd";


		}
		return bundle;
	}

	private AssetBundle LoadAndGetBundle(string bundleName)
	{
		AssetBundle bundle;

		if (m_bundles.TryGetValue (bundleName, out bundle)) 
		{
			return bundle;
		} 
		else 
		{
            // Bundles are read from StreamingAssets/<platform name>/<bundle name>.
            bundle = AssetBundle.LoadFromFile(Application.streamingAssetsPath + "/" + Utility.GetPlatformName () + "/" + bundleName);

			if (bundle == null) {
				D.Error ("WARNING TRYING TO LOAD A BUNDLE THAT DOES NOT EXIST: " + bundleName);
			}

			m_bundles.Add (bundleName, bundle);
			return bundle;
		}
    }
	
	/// <summary>
	/// Get an asset from the specified Bundle.
	/// </summary>
	private T LoadObjectFromBundle<T>(string bundleName, string assetName) where T : UnityEngine.Object
	{
		// Lowercasing comes before the variant lookup, so names in the manifest must be lowercase
		// to match here.
		bundleName = bundleName.ToLower();

		bundleName = PostProcessBundleVariantName(bundleName);

		if(string.IsNullOrEmpty(assetName))
		{
			UnityEngine.Debug.LogError("Loading null asset in " + bundleName);
			return null;
		}
		
		T ower = null;
		AssetBundle bundle = LoadAndGetBundle (bundleName);
		if (bundle == null) {
			return ower;
		}
		// Null when the bundle has no such asset or the asset is not a T.
		ower = bundle.LoadAsset<T> (assetName);

        if (ower == null)
        {
            return null;
        }

		return ower;
    }

	/// <summary>
	/// Uses the bundle name with its case as given. If the bundle is missing or lacks the asset,
	/// the call repeats with the demo bundle; once the processed name equals the demo bundle name,
	/// it returns null, so callers must check for null before polling.
	/// </summary>
	public LoadAssetOperationFull LoadObjectFromBundleAsync<T>(string bundleName, string assetName) where T : UnityEngine.Object
    {
        bundleName = PostProcessBundleVariantName(bundleName);

        LoadAssetOperationFull request = null;
        AssetBundle bundle = LoadAndGetBundle(bundleName);
        if (bundle != null && bundle.Contains(assetName)) {
            request = new LoadAssetOperationFull (bundle, assetName); 
        } 
        else 
        {
            if(bundleName != AssetBundleConstants.DEMO_ASSETS)
            {
                request = LoadObjectFromBundleAsync<T> (AssetBundleConstants.DEMO_ASSETS, assetName);
            }
            else
            {
                request = null;
            }
        }

        return request; 
    }

	/// <summary>
	/// An unknown name logs an error and does nothing. Unload(true) also destroys objects already
	/// loaded from the bundle, while Unload(false) keeps them. With forAll the entry stays in
	/// m_bundles, because the caller is looping over that dictionary.
	/// </summary>
	private void UnloadBundle(string bundleName, bool forceUnload, bool forAll = false)
	{
		AssetBundle bundle;
		if (! m_bundles.TryGetValue (bundleName, out bundle)) {
			D.Error ("ERROR TRYING TO UNLOAD BUNDLE THAT IS NOT LOADED", true);
			return;
		}

		if (bundle != null) {
			bundle.Unload (forceUnload);
		}

		if (! forAll) {
			m_bundles.Remove (bundleName);
		}

	}

	public void UnloadAllBundles(bool forceUnload)
	{
		// Each entry is unloaded with forAll so the dictionary is not changed mid-loop, and Clear
		// empties it afterwards. m_CachedAssets is left as it is.
		foreach (KeyValuePair<string, AssetBundle> pair in m_bundles) {
			this.UnloadBundle (pair.Key, forceUnload, true);
		}
		m_bundles.Clear ();
	}

    /// <summary>
    /// Sends the message to both D.Error and the Unity console.
    /// </summary>
    private void Log(string logs) {
        D.Error(logs);
        Debug.Log(logs);
    }

    /// <summary>
    /// Clears the cached assets for the specified bundle.
    /// </summary>
    public void ClearAssetBundleCache(string assetBundle) {
        if (m_CachedAssets.ContainsKey(assetBundle)) {
            m_CachedAssets.Remove(assetBundle);
        }
    }

    /// <summary>
    /// Clears all cached assets and reinitializes the cache.
    /// </summary>
    public void ClearAllAssetBundleCaches() {
        // Replacing the dictionary drops every cached reference at once, while bundles stay
        // loaded.
        m_CachedAssets = new Dictionary<string, Dictionary<string, UnityEngine.Object>>();
    }

    private void UnLoadAllAssets(Scene scene)
    {
    }
}
