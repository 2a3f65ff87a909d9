/*
 * Loads a list of named sprites from an asset bundle over several frames, then shows one of them
 * on this object's UI Image or SpriteRenderer. The sprite is chosen by two float indices that can
 * be changed from outside. LoadSprites starts the loading coroutine, which fills a dictionary
 * keyed "group_sprite", sets isReady, resets both indices to 0 and runs the optional callback.
 * Update does nothing until isReady is true. Assigning LoadedSprites also sets isReady, so it
 * skips the coroutine.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using System;

public class AnimationSpriteLoader : MonoBehaviour
{
	private AssetBundleTag assetBundle = AssetBundleTag.CAMPAIGN_ASSETS;

	[SerializeField]
	private List<AnimationSpriteGroup> m_AnimationSpriteGroups = new List<AnimationSpriteGroup>();

	/// <summary>
	/// Floats are truncated with (int) every frame, so 2.9 selects group 2.
	/// </summary>
	public float m_AnimationGroupIndex = 0;
	public float m_SpriteIndex = 0;

	/// <summary>
	/// Starting at -1 makes the first ready Update apply a sprite even though both public indices
	/// start at 0.
	/// </summary>
	int m_CurrentAnimationGroupIndex = -1;
	int m_CurrentSpriteIndex = -1;

	/// <summary>
	/// A key joins the group and sprite index, e.g. group 1 sprite 3 gives "1_3". A value is null
	/// when its load failed.
	/// </summary>
	private Dictionary<string, Sprite> m_Sprites = new Dictionary<string, Sprite>();

	private UnityEngine.UI.Image m_Image;
	private SpriteRenderer m_SpriteRenderer;

	private IEnumerator enumeratorOperation;

	public bool isReady = false;

	private Vector3 originalScale;

	void Start()
	{
		if (m_Image == null)
		{
			m_Image = GetComponent<UnityEngine.UI.Image>();
		}
		if (m_SpriteRenderer == null)
		{
			m_SpriteRenderer = GetComponent<SpriteRenderer>();
			originalScale = transform.localScale;
			// Quality 0 scales the object by 4, 3 by 2 and 5 by 1, while other values keep the
			// scene scale. A missing preference reads as 0 and gives 4x. This only runs when
			// m_SpriteRenderer was unassigned.
			switch (PlayerPrefs.GetInt(GameData.PLAYER_PREFS_VERSION + "TextureQualityLevel"))
			{
				case 0:
					{
						transform.localScale = originalScale * 4;
					}
					break;
				case 3:
					{
						transform.localScale = originalScale * 2;
					}
					break;
				case 5:
					{
						transform.localScale = originalScale * 1;
					}
					break;
				default:
					{
					}
					break;
			}
		}
	}

	void Update()
	{
		if (!isReady)
		{
			return;
		}
		if (m_CurrentAnimationGroupIndex != (int)m_AnimationGroupIndex)
		{
			m_CurrentAnimationGroupIndex = (int)m_AnimationGroupIndex;
			// A new group forces the sprite index to be re-applied, even if its number is
			// unchanged.
			m_CurrentSpriteIndex = -1;
		}

		if (m_CurrentSpriteIndex != (int)m_SpriteIndex)
		{
			m_CurrentSpriteIndex = (int)m_SpriteIndex;

			// Out-of-range indices are still stored as current, so they are not retried until the
			// index changes again.
			if (m_CurrentAnimationGroupIndex >= m_AnimationSpriteGroups.Count)
			{
				return;
			}

			if (m_CurrentSpriteIndex >= m_AnimationSpriteGroups[m_CurrentAnimationGroupIndex].Sprites.Count)
			{
				return;
			}

			if (!m_Sprites.ContainsKey(m_CurrentAnimationGroupIndex + "_" + m_CurrentSpriteIndex))
			{
				return;
			}
			Sprite tempSprite = m_Sprites[m_CurrentAnimationGroupIndex + "_" + m_CurrentSpriteIndex];
			if (tempSprite != null)
			{
				// An Image takes precedence; the SpriteRenderer is used only when there is no
				// Image.
				if (m_Image != null)
				{
					m_Image.sprite = tempSprite;
				}
				else if (m_SpriteRenderer != null)
				{
					m_SpriteRenderer.sprite = tempSprite;
				}
			}
		}
	}

	public void LoadSprites(BELRENEXAction callback = null)
	{
		enumeratorOperation = LoadSpritesAsync(callback);
		StartCoroutine(enumeratorOperation);
	}

	private IEnumerator LoadSpritesAsync(BELRENEXAction callback)
	{
		float actualStartTime = Time.realtimeSinceStartup;

		float startLoopTimer = Time.realtimeSinceStartup;
		string assetBundleUsed = AssetBundleConstants.GetAssetBundleString(assetBundle);

		for (int i = 0; i < m_AnimationSpriteGroups.Count; i++)
		{
			AnimationSpriteGroup tmpGroup = m_AnimationSpriteGroups[i];
			for (int j = 0; j < tmpGroup.Sprites.Count; j++)
			{
				// Keys already present are skipped, so a repeated call only fetches the sprites
				// still missing.
				if (!m_Sprites.ContainsKey(i + "_" + j))
				{
					Sprite tmpSprite = BELRENEXSingletonBase<AssetService>.Instance.GetRegularAsset<Sprite>(assetBundleUsed, tmpGroup.Sprites[j]);
					m_Sprites.Add(i + "_" + j, tmpSprite);

					if (tmpSprite == null)
					{
						Debug.LogWarning("Failed to load " + tmpGroup.Sprites[j]);
					}
				}

				// Yields once 0.033 s of real time has passed since the last yield, which spreads
				// a long load over frames.
				if (Time.realtimeSinceStartup - startLoopTimer > 0.033f)
				{
					yield return null;
					startLoopTimer = Time.realtimeSinceStartup;
				}
			}
		}

		isReady = true;
		// Resetting both indices makes the first sprite of group 0 appear on the next Update.
		m_AnimationGroupIndex = 0;
		m_SpriteIndex = 0;

		float endRealTime = Time.realtimeSinceStartup;
		Debug.LogError("LOADING TOOK: " + (endRealTime - actualStartTime));

		if (callback != null)
		{
			callback();
		}
	}

	/// <summary>
	/// The setter marks the loader ready, so sprites supplied here are shown without calling
	/// LoadSprites.
	/// </summary>
	public Dictionary<string, Sprite> LoadedSprites { get { return m_Sprites; } set { m_Sprites = value; isReady = true; } }
}

[Serializable]
public class AnimationSpriteGroup
{
	[SerializeField]
	private List<string> m_Sprites = new List<string>();

	public List<string> Sprites { get { return m_Sprites; } }

	[SerializeField]
	private string m_Name;

	public string Name { get { return m_Name; } }
}
