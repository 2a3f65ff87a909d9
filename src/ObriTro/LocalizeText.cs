/*
 * Keeps a UI Text component showing the translation of its key from the UI database, and
 * translates it again whenever SqlText raises OnLanguageChanged. The component subscribes in
 * OnEnable, unsubscribes in OnDisable, and localizes right away on enable. Lookups are skipped
 * until SqlText has been initialized, so a label enabled earlier keeps its text until the next
 * language change event.
 */
using UnityEngine;
using UnityEngine.UI;

namespace ObriTro
{
    [RequireComponent(typeof(Text))]
    public class LocalizeText : MonoBehaviour
    {

        [SerializeField]
        private string key;

        [SerializeField]
        private bool isUpperCase;

        [SerializeField]
        private bool debugMode;

        private Text m_Text;

       

        private bool islocalized;

        public string Key
        {
            get
            {
                return key;
            }
            set
            {
                key = value;
            }
        }

        public bool IsUpperCase
        {
            get
            {
                return isUpperCase;
            }
            set
            {
                isUpperCase = value;
            }
        }

        public bool DebugMode
        {
            get
            {
                return debugMode;
            }
            set
            {
                debugMode = value;
            }
        }
        void Awake()
        {
            
        }

        void OnEnable()
        {
            // Subscribing before the first Localize means a label enabled before SqlText is ready
            // still updates when LoadLanguageSetting later raises the event.
            SqlText.Instance.OnLanguageChanged += new SqlText.OnLanguageChangedHandler(Localize);
            // Resets on every enable, so a DebugMode value set in the inspector or by code only
            // lasts until the next OnEnable.
            debugMode = false;

            if (m_Text == null)
            {
                m_Text = GetComponent<Text>();
            }

            Localize();
        }

        void OnDisable()
        {
            // A new delegate for the same target and method compares equal, so this removes the
            // one added in OnEnable.
            SqlText.Instance.OnLanguageChanged -= new SqlText.OnLanguageChangedHandler(Localize);
        }

        private void Localize()
        {
            if (key.Length == 0)
            {
                D.Warn("Unable to localize text, Key is empty at game object:" + gameObject.name);
                return;
            }

            if (!SqlText.Instance.isInitialized)
            {
                return;
            }

            if ((m_Text != null) && (key != null))
            {
                string value = LocalizationService.Instance.GetLocalizedText(key);
                // The maximum size equals the configured font size, so best fit only shrinks the
                // text, down to 10, and never enlarges it.
                m_Text.resizeTextForBestFit = true;
                m_Text.resizeTextMinSize = 10;
                m_Text.resizeTextMaxSize = m_Text.fontSize;
			
                if (value.Length > 0)
                {
                    // SqlText returns the key itself on a miss, so a result equal to the key marks
                    // a missing translation; the label keeps its current text unless debugMode
                    // shows the raw key.
                    if (value == key)
                    {
                        if (debugMode)
                        {
                            m_Text.text = value;
                        }

                        islocalized = true;
                        D.Warn("Key does not exist in localization: " + key);
                        return;
                    }
                    else
                    {
                        m_Text.text = value;
                        if (isUpperCase)
                        {
                            m_Text.text = m_Text.text.ToUpper();
                        }
                    }
                }
                else
                {
                    // Falls back to the XMLLOC database under the same key, with the same test for
                    // a miss.
                    value = LocalizationService.Instance.GetXMLLocalizedText(key);
                    if (value == key)
                    {
                        if (debugMode)
                        {
                            m_Text.text = value;
                        }
                        islocalized = true;
                        D.Warn("Key does not exist in localization: " + key);
                    }
                    else
                    {
                        m_Text.text = value;
                        if (isUpperCase)
                        {
                            m_Text.text = m_Text.text.ToUpper();
                        }
                    }
			
                    D.Warn("Unable to localize text: " + key);
                    return;
                }
            }
            else
            {
                Debug.Log("Text component is null");
            }
			
        }

        // Update is called once per frame
        void Update()
        {

        }
    }
}
