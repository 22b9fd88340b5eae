/*
 * Keeps a UI Text showing localized text. Start subscribes to Localization's language-change event
 * and runs one font update and one localization pass; OnDestroy unsubscribes. Each pass prefers a
 * LocalizationKey set through Key over the serialized key. It then fills in parameters from an
 * optional handler, can upper-case the result, and sets alignment for right-to-left cultures.
 * Passes also run when Key is set after Start, when a handler is set, and every frame while
 * continuous updating is on.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Pelsara.Localizations.UI
{
    [RequireComponent(typeof(Text))]
    public class TextLocalization : MonoBehaviour
    {
        public UnityEngine.UI.Text TextComponent
        {
            get
            {
                if (textComponent == null)
                {
                    textComponent = GetComponent<Text>();
                }

                return textComponent;
            }
        }

        [SerializeField]
        string key;

        [SerializeField]
        bool updateInEditor = true;

        [SerializeField]
        bool useGlobalLanguageConfig = true;

        [SerializeField]
        bool upperCase;
        [SerializeField]
        bool useLanguageAlignment;

        Text textComponent;
        string[] parameters;
        private bool started;
        private LocalizationKey? extendedLocalizationKey;
        private bool updatingContinuously;

        public delegate string[] GetParameters();

        GetParameters getParametersHandler;
        private LanguageConfig currentLanguageConfig;

        /// <summary>
        /// Setting this before Start only stores it, and Start's first pass picks it up. Setting
        /// null falls back to the serialized key.
        /// </summary>
        public LocalizationKey? Key
        {
            get
            {
                return extendedLocalizationKey;
            }
            set
            {
                extendedLocalizationKey = value;
                if (started)
                {
                    LocalizeText();
                }
            }
        }

        public void SetUpdateContinuously(bool updateContinuously)
        {
            this.updatingContinuously = updateContinuously;
        }

        void Start()
        {
            started = true;
            // The font update is subscribed first, so on a language change the font is swapped
            // before the text is re-rendered.
            Localization.OnLanguageChangeEvent += UpdateLanguageData;
            Localization.OnLanguageChangeEvent += LocalizeText;
            UpdateLanguageData();
            LocalizeText();
        }

        void UpdateLanguageData()
        {
            // With the global config turned off, the font is never replaced.
            if (!useGlobalLanguageConfig)
            {
                return;
            }

            // Finds the config matching the current language name; when none matches, the font
            // stays as it is.
            if (Localization.GetLanguageConfig(out currentLanguageConfig))
            {
                Font replacementFont;
                if (currentLanguageConfig.HasReplacementForFont(TextComponent.font, out replacementFont))
                {
                    if (TextComponent.font != replacementFont)
                    {
                        TextComponent.font = replacementFont;
                    }
                }
            }
        }

        private void LocalizeText()
        {
            string result = null;

            if (extendedLocalizationKey.HasValue)
            {
                result = extendedLocalizationKey.Value.Localized;
            }
            else
            {
                if (!string.IsNullOrEmpty(key))
                {
                    result = Localization.Localize(key);
                }
                // An empty serialized key leaves the text blank instead of showing a NOLOC:
                // placeholder.
                if (result == null)
                {
                    result = "";
                }
            }

            // Parameters keep the values from the last handler call and stay null if no handler
            // was ever set.
            UpdateParameters();

            // In non-debug builds, text expecting a {0} parameter with none supplied is hidden
            // entirely; debug builds show the raw placeholder.
            if (!Debug.isDebugBuild && result.Contains("{0}") && (parameters == null || parameters.Length == 0))
            {
                result = string.Empty;
            }
            else if (parameters != null && parameters.Length > 0)
            {
                string beforeSubstitution = result;
                try
                {
                    result = string.Format(beforeSubstitution, parameters);
                }
                catch (System.FormatException)
                {
                    // Text that needs more parameters than were supplied is shown unsubstituted
                    // rather than throwing.
                    result = beforeSubstitution;
                }
            }

            if (upperCase)
            {
                result = result.ToUpper();
            }

            UpdateAlignment();

            TextComponent.text = result;
        }

        private void UpdateParameters()
        {
            if (getParametersHandler != null)
            {
                this.parameters = getParametersHandler();
            }
        }

        private void UpdateAlignment()
        {
            if (!useLanguageAlignment)
            {
                return;
            }

            // The culture is set by Localization.ChangeLanguage and stays null until a language
            // change matches a culture. Only right-to-left cultures change the alignment; other
            // cultures leave it as it was.
            if (Localization.CultureInfo != null)
            {
                if (Localization.CultureInfo.TextInfo.IsRightToLeft)
                {
                    TextComponent.alignment = TextAnchor.UpperRight;
                }
            }
        }

        void OnDestroy()
        {
            // Clearing started stops later Key assignments from re-rendering text on the destroyed
            // component.
            started = false;
            Localization.OnLanguageChangeEvent -= UpdateLanguageData;
            Localization.OnLanguageChangeEvent -= LocalizeText;
        }

        /// <summary>
        /// Runs a pass right away, even before Start, so the handler's parameters show immediately.
        /// </summary>
        public void SetParametersHandler(GetParameters parameterDelegate)
        {
            this.getParametersHandler = parameterDelegate;
            LocalizeText();
        }

        // Update is called once per frame
        void Update()
        {
            // Re-reads parameters and re-localizes every frame, for values that change without a
            // language switch.
            if (updatingContinuously)
            {
                LocalizeText();
            }
        }
    }
}
