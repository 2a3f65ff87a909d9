/*
 * Builds Unity object hierarchies for custom animated CGs from JSON config files, and reads PNG,
 * atlas text and skeleton byte files from bundle subfolders of the mod's assets folder.
 * TryGetCustomAnimatedCG goes through ParseConfigFile, which deserializes the config and hands its
 * "OBJ" object to ParseObj. ParseObj builds each object recursively: transform values first, then
 * children, then components, then Spine animation states. Components are found by type name in the
 * executing assembly through reflection. Their fields are set from string values with
 * TypeDescriptor converters.
 */
using System;
using System.ComponentModel;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using JsonFx.Json;
using Spine.Unity;
using Spine.Unity.Modules;
using UnityEngine;

public static class ModdedCGUtils {
	/// <summary>
	/// Looks only for "&lt;bundle&gt;/&lt;spriteToLoad&gt;.png" under the assets folder; no other
	/// extension is tried.
	/// </summary>
	public static bool HasTex(string bundle, string spriteToLoad)
	{
		string file = Path.Combine(Path.Combine(BELRENEXSingletonBase<ModService>.Instance.CustomAnimatedCGAssetsFolder, bundle), spriteToLoad) + ".png";
		return File.Exists(file);
	}
	public static Texture LoadTexture(string bundle, string spriteToLoad)
	{
		Texture ret = null;
		string file = Path.Combine(BELRENEXSingletonBase<ModService>.Instance.CustomAnimatedCGAssetsFolder, bundle);
		file = Path.Combine(file, spriteToLoad);
		if (File.Exists(file + ".png")) {   
			BELRENEXSingletonBase<ModService>.Instance.LoadFile(file + ".png", null, (WWW loader) => {
				Texture2D loadedTexture = loader != null ? loader.texture : null;
				if (loadedTexture != null) {
					ret = loadedTexture as Texture;
				}
			});
		
		}
		return ret;
	}
	
	/// <summary>
	/// Returns an empty string when the atlas file is absent, whereas TryGetCustomByte returns
	/// null.
	/// </summary>
	public static string TryGetCustomAtlas(string bundle, string spineToLoad) {
		string atlas = "";
		string atlasFile = Path.Combine(Path.Combine(BELRENEXSingletonBase<ModService>.Instance.CustomAnimatedCGAssetsFolder, bundle), spineToLoad + ".atlas.txt");
		if (File.Exists(atlasFile)) {
			var sr = new StreamReader(atlasFile);
			atlas = sr.ReadToEnd();
			sr.Close();
		}
		return atlas;
	}
	
	/// <summary>
	/// Reads "&lt;spineToLoad&gt;.skel.bytes" whole into memory.
	/// </summary>
	public static byte[] TryGetCustomByte(string bundle, string spineToLoad) {
		byte[] bytes = null;
		string bytesFile = Path.Combine(Path.Combine(BELRENEXSingletonBase<ModService>.Instance.CustomAnimatedCGAssetsFolder, bundle), spineToLoad + ".skel.bytes");
		if (File.Exists(bytesFile)) {
			bytes = File.ReadAllBytes(bytesFile);
		}
		return bytes;
	}

	/// <summary>
	/// retObj stays null when no config exists, because ParseConfigFile assigns objR only on
	/// success.
	/// </summary>
	public static GameObject TryGetCustomAnimatedCG(string bgName) {
		GameObject retObj = null;
		ParseConfigFile(bgName, ref retObj);
		return retObj;
	}

	/// <summary>
	/// The file "&lt;bgName&gt;.txt" must hold a JSON object whose "OBJ" key maps to an object; if
	/// that key is absent, the dictionary indexer throws KeyNotFoundException.
	/// </summary>
	public static bool ParseConfigFile(string bgName, ref GameObject objR)
	{
		bool retB = false;
		string configFile = Path.Combine(BELRENEXSingletonBase<ModService>.Instance.CustomAnimatedCGConfigFolder, bgName + ".txt");
		if (File.Exists(configFile)) {
			
			var sr = new StreamReader(configFile);
			var contents = sr.ReadToEnd();
			sr.Close();

			
			// The `as` casts throughout rely on nested JSON objects deserializing as
			// Dictionary<string, object>.
			GameObject ret = ParseObj(JsonReader.Deserialize<Dictionary<string, object>>(contents)["OBJ"] as Dictionary<string, object>);
			objR = ret;
			retB = true;
			
		} else {
			
			Debug.Log("No custom cg for " + bgName);
			retB = false;
		}
		
		return retB;
	}

	/// <summary>
	/// The object starts inactive, so Awake on added components waits until the whole subtree is
	/// configured and the object is activated at the end.
	/// </summary>
	public static GameObject ParseObj(Dictionary<string, object> objRaw, GameObject objParent = null) {
		GameObject gameObject = new GameObject();
		gameObject.SetActive(false);
		if (objParent != null) {
			gameObject.transform.parent = objParent.transform;
		}
		if (objRaw.ContainsKey("Name")) {
			gameObject.name = objRaw["Name"].ToString();
		}
		if (objRaw.ContainsKey("Scale")) {
			// "Scale" and "Local Pos" are "x,y,z" strings parsed by ParseVector.
			gameObject.transform.localScale = ParseVector(objRaw["Scale"].ToString());
		}
		if (objRaw.ContainsKey("Local Pos")) {
			gameObject.transform.localPosition = ParseVector(objRaw["Local Pos"].ToString());
		}

		if (objRaw.ContainsKey("Children")) {
			// Each child recursion parents itself under this object, so nesting in JSON becomes
			// nesting in the scene.
			foreach(var child in (objRaw["Children"] as IEnumerable)) {
				ParseObj(child as Dictionary<string, object>, gameObject);
			}
		}

		if (objRaw.ContainsKey("Components")) {
			ParseComponents(gameObject, objRaw["Components"] as Dictionary<string, object>);
		}

		 foreach(var val in objRaw) {
		 	 Debug.Log("Key: " + val.Key);
		 }
		
		// Runs after children and components are added, so both can supply the SkeletonAnimation.
		SpineBGManager spineBgManager = gameObject.GetComponent<SpineBGManager>();
		if (spineBgManager != null) {
			spineBgManager.AssignSkeletonAnim(gameObject.GetComponentInChildren<SkeletonAnimation>());
			if (objRaw.ContainsKey("SpineAnimationStates")) {
				ParseSpineAnimationStates(spineBgManager, objRaw["SpineAnimationStates"] as Dictionary<string, object>);
			}
		}
		
		gameObject.SetActive(true);
		return gameObject;
	}

	public static void ParseBlendModes(SlotBlendModes blendModes) {
		// Both materials come from the BackgroundManager singleton, not from the config.
		blendModes.screenMaterialSource = BELRENEXSingletonBase<BackgroundManager>.Instance.DefaultScreenMaterial;
		blendModes.multiplyMaterialSource = BELRENEXSingletonBase<BackgroundManager>.Instance.DefaultMultiplayMaterial;
	}

	/// <summary>
	/// Expected shape: {"Idle": {"breath": {"Layer": 0, "Delay": 0, "Loop": 1}}} yields one state
	/// "Idle" with one layer playing "breath" on layer 0. A missing "Layer", "Delay" or "Loop" key
	/// throws. The manager's whole animationStates array is replaced.
	/// </summary>
	public static void ParseSpineAnimationStates(SpineBGManager spineManager, Dictionary<string, object> animStates) {
		List <AnimationStatesSpine> setAnims = new List<AnimationStatesSpine>();
		
		foreach(var anim in animStates) {
			AnimationStatesSpine setAnim = new AnimationStatesSpine();
			setAnim._animationName = anim.Key;
			Dictionary<string, object> animSettings = anim.Value as Dictionary<string, object>;
			List<AnimationStatesSpine.SpineAnimationLayer> animLayers = new List<AnimationStatesSpine.SpineAnimationLayer>();
			foreach(var animLayer in animSettings) {
				AnimationStatesSpine.SpineAnimationLayer setAnimLayer = new AnimationStatesSpine.SpineAnimationLayer();
				setAnimLayer.animationName = animLayer.Key;

				Dictionary<string, object> animLayerSettings = animLayer.Value as Dictionary<string, object>;
				setAnimLayer.animationLayer = int.Parse((animLayerSettings["Layer"]).ToString());
				setAnimLayer.delay = int.Parse((animLayerSettings["Delay"]).ToString());
				// Compares the string form, so 1 or "1" loops but a JSON true (string "True") does
				// not.
				setAnimLayer.willLoop = (animLayerSettings["Loop"]).ToString() == "1";

				animLayers.Add(setAnimLayer);
			}
			setAnim.Animations = animLayers.ToArray();

			setAnims.Add(setAnim);
		}

		spineManager.animationStates = setAnims.ToArray();
		
	}

	public static void ParseComponents(GameObject targetObj, Dictionary<string, object> compData) {
		foreach(var comp in compData) {
			
			ParseComponent(targetObj, comp);
		}
	}

	public static void ParseComponent(GameObject gameObject, KeyValuePair<string, object> comp) {
		Debug.Log("Adding component " + comp.Key);
		// The key must be a full type name from the executing assembly; unmatched names add
		// nothing.
		Type found = Assembly.GetExecutingAssembly().GetType(comp.Key);
		if (found != null) {
			var newComp = gameObject.AddComponent(found);
			Dictionary<string, object> variables = comp.Value as Dictionary<string, object>;
			// Each key names a field; its value is an object holding "value" and an optional
			// "binding flags" list.
			foreach(var variable in variables) {
				Debug.Log("VName: " + variable.Key + " = " + variable.Value.ToString());
				ParseVariableValues(found, newComp, variable.Key, variable.Value as Dictionary<string, object>);
			}
			
		}
		
		// Checked after every component, so the blend materials may be assigned more than once.
		SlotBlendModes blendMode = gameObject.GetComponent<SlotBlendModes>();
		if (blendMode != null) {
			ParseBlendModes(blendMode);
		}
	}

	public static void ParseVariableValues(Type type, object compInstance, string varName, Dictionary <string, object> varsSettings) {
		if (varsSettings == null) {
			Debug.LogError("Var Settgins null for " + varName);
			return;
		}

		// Without "binding flags", only non-public instance fields are found.
		var bindingFlags = 
								BindingFlags.NonPublic | 
								BindingFlags.Instance;

		object bindingSettings = varsSettings.ContainsKey("binding flags") ? varsSettings["binding flags"] : null;
		// "value" is required; a missing key throws even when the field lookup later fails.
		string value = varsSettings["value"].ToString();
		if (bindingSettings != null) {
			int i = 0;
			// Listed flags replace the default instead of adding to it: the first overwrites, the
			// rest are OR'd. E.g. ["Public","Instance"] gives Public|Instance. Enum.Parse throws
			// on an unknown name.
			foreach(var flagStr in bindingSettings as IEnumerable) {
                BindingFlags bindingFlag = (BindingFlags)Enum.Parse(typeof(BindingFlags), flagStr.ToString());
                if (i == 0) {
						bindingFlags = bindingFlag;
				} else {
					bindingFlags |= bindingFlag;
				}
				i++;
			}
		}
		 FieldInfo info = type.GetField(varName, bindingFlags);
	
		var isClass = varsSettings.ContainsKey("class");
		
		if (isClass) {
			var assmb = Assembly.GetExecutingAssembly();
			var classParams = varsSettings["class-params"];
			assmb.CreateInstance(varsSettings["class"].ToString());
		}
		else if (info != null) {
			TypeConverter converter = TypeDescriptor.GetConverter(info.FieldType);
			info.SetValue(compInstance, converter.ConvertFrom(value));
		} else {
			Debug.LogError("No property found for: " + varName + " : " + bindingFlags);
		}
	}

	/// <summary>
	/// Needs at least three comma-separated parts; fewer throw IndexOutOfRangeException and extras
	/// are ignored. Invariant culture makes "1.5,0,-2" parse to (1.5, 0, -2) under any locale.
	/// </summary>
	public static Vector3 ParseVector(string vector) {
		Vector3 ret = new Vector3();
		var split = vector.Split(',');
		ret.x = float.Parse(split[0], CultureInfo.InvariantCulture.NumberFormat);
		ret.y = float.Parse(split[1], CultureInfo.InvariantCulture.NumberFormat);
		ret.z = float.Parse(split[2], CultureInfo.InvariantCulture.NumberFormat);
		return ret;
	}
}
