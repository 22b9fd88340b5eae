/*
 * Renders either a literal string or a localized key through a TextMeshProUGUI component kept on
 * the same GameObject, taking font, size, material and defaults from an assigned TextStyle.
 * Per-setting override flags let individual fields replace the style's values. Awake and the
 * setters call UpdateInstance, which builds or reuses the hidden text component, copies the
 * resolved settings into it and, when that returns true, queues the object in a static list. One
 * static routine, started by the first instance that wakes in play mode, empties that list each
 * pass, re-applying alignment, marking the text dirty and restoring the stored size. Language
 * changes re-apply settings without queueing.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using Pelsara.Framework.Attributes;
using Pelsara.Framework.Enums;
using Pelsara.Framework.Routines;
using Pelsara.Localizations;
using TMPro;
using UnityEngine;
using UnityEngine.Serialization;
using UnityEngine.UI;

namespace Pelsara.MTF.UI.Generic
{
    /// <summary>
    /// Awake and OnDestroy also run in the editor, so the hidden text component is built and
    /// removed outside play mode as well.
    /// </summary>
    [ExecuteInEditMode]
    public class StyledText : MonoBehaviour, IOnLanguageChanged
    {
        /// <summary>
        /// Chooses the shown string: when true, LocalizationKey.Localized is used, otherwise Text;
        /// the HideIf attributes below key off this flag.
        /// </summary>
        [SerializeField]
        private bool useLocalizationKey;
        [MultilineAttribute]
        [SerializeField]
        [HideIf("useLocalizationKey", true)]
        private string text;
        [SerializeField]
        [LocalizationKeyAttribute]
        [HideIf("useLocalizationKey", false)]
        private string localizationKey;
        /// <summary>
        /// Source of font, size, material and default values; while it is null, CreateInstance
        /// destroys any text component and the Text and LocalizationKey setters only log.
        /// </summary>
        [SerializeField]
        private TextStyle textStyle;
        
        [SerializeField]
        private bool raycastTarget;
        
        /// <summary>
        /// Each override flag pairs with a value field; the matching public property returns that
        /// field when the flag is set and the TextStyle value otherwise.
        /// </summary>
        [SerializeField]
        private bool overrideColor;
        [SerializeField]
        [HideIf("overrideColor", false)]
        private Color textColor;

        [SerializeField] 
        private bool overrideWrapping;
        [SerializeField] 
        [HideIf("overrideWrapping", false)]
        private bool bestFit;
        [SerializeField]
        [HideIf("overrideWrapping", false)]
        HorizontalWrapMode horizontalOverflow;
 
        [SerializeField] 
        [HideIf("overrideWrapping", false)] 
        VerticalWrapMode verticalOverflow;

        [SerializeField]
        private bool overrideAlignment;
        [SerializeField]
        [HideIf("overrideAlignment", false)]
        private TextAnchor textAlignment;
        /// <summary>
        /// Read only when overrideAlignment is set; AlignToCapline is false otherwise, with no
        /// TextStyle fallback.
        /// </summary>
        [SerializeField]
        [HideIf("overrideAlignment", false)]
        [FormerlySerializedAs("alignToBaseline")]
        private bool alignToCapline;
        
        /// <summary>
        /// Has no override flag and no TextStyle fallback.
        /// </summary>
        [SerializeField]
        private bool richText;

        [SerializeField] 
        private bool overrideCharacterSpacing;
        [SerializeField]
        [HideIf("overrideCharacterSpacing", false)]
        private float characterSpacing;

        // Line spacing.
        [SerializeField]
        private bool overrideLineSpacing;
        [SerializeField]
        [HideIf("overrideLineSpacing", false)]
        private float lineSpacing;

        [SerializeField]
        private bool overrideOutlineColor;
        [SerializeField]
        [HideIf("overrideOutlineColor", false)]
        Color outlineColor;

        private RectTransform rectTransform;
        /// <summary>
        /// Not serialized, so after loading it is null and the LocalizationKey getter converts the
        /// serialized localizationKey string instead.
        /// </summary>
        [NonSerialized] private LocalizationKey? localizationKeyAsLocalizationKey;

        /// <summary>
        /// Serialized references to components this script added or adopted, hidden from the
        /// inspector; CreateInstance only builds new ones while textInstance is null.
        /// </summary>
        [SerializeField, Hide] private CanvasRenderer canvasRendererInstance;
        [SerializeField, Hide] private TextMeshProUGUI textInstance;
        /// <summary>
        /// Size of the RectTransform captured just before the text component is found or added;
        /// Refresh and edit-mode CreateInstance write it back.
        /// </summary>
        [SerializeField, Hide] private Vector2 sizeDelta;
        /// <summary>
        /// Static, so one refresh routine serves every instance; it is never reset.
        /// </summary>
        private static bool refreshLoopStarted = false;
        
        /// <summary>
        /// Instances queued by UpdateInstance; an object updated several times in one frame appears
        /// once per call and is refreshed that many times.
        /// </summary>
        private static readonly List<StyledText> refreshBackendList = new List<StyledText>();
        /// <summary>
        /// Reflection handle to TMP_SubMeshUI's private m_TextComponent, looked up once and shared
        /// by all instances.
        /// </summary>
        private static FieldInfo subUiTextComponentField;
        /// <summary>
        /// Sub-mesh children found under the text component, kept so DestroyInstances can destroy
        /// their GameObjects.
        /// </summary>
        [SerializeField, Hide] private List<TMP_SubMeshUI> subMeshUIs = new List<TMP_SubMeshUI>();
        
        /// <summary>
        /// Multiplies the alpha of the resolved colour; 1 leaves it unchanged.
        /// </summary>
        private float alpha = 1;

        public bool OverrideColor
        {
            get => overrideColor;
            set
            {
                overrideColor = value;
                UpdateInstance();
            }
        }
        
        /// <summary>
        /// The getter returns the resolved colour: with overrideColor false, setting TextColor
        /// stores the value but the text keeps showing textStyle.Color.
        /// </summary>
        public Color TextColor
        {
            get => overrideColor ? textColor : textStyle.Color;
            set
            {
                textColor = value;
                UpdateInstance();
            }
        }

        public bool BestFit => overrideWrapping ? bestFit : textStyle.BestFit;

        public HorizontalWrapMode HorizontalOverflow => overrideWrapping ? horizontalOverflow : textStyle.HorizontalOverflow;

        public VerticalWrapMode VerticalOverflow => overrideWrapping ? verticalOverflow : textStyle.VerticalOverflow;

        public TextAnchor TextAlignment => overrideAlignment ? textAlignment : textStyle.Alignment;

        public bool AlignToCapline => overrideAlignment && alignToCapline;

        public bool RichText => richText;

        public float CharacterSpacing => overrideCharacterSpacing ? characterSpacing : textStyle.CharacterSpacing;

        public float LineSpacing => overrideLineSpacing ? lineSpacing : textStyle.LineSpacing;

        public Color OutlineColor => overrideOutlineColor ? outlineColor : textStyle.OutlineColor;

        public RectTransform RectTransform
        {
            get
            {
                // The cast throws InvalidCastException if the transform is not a RectTransform.
                if (this.rectTransform == null)
                    this.rectTransform = (RectTransform) this.transform;
                return this.rectTransform;
            }
        }

        public TextStyle TextStyle => textStyle;

        public string Text
        {
            get => text;
            set
            {
                // The value is stored even when the branches below only log, and is shown at the
                // next UpdateInstance in text mode.
                text = value;

                if (textStyle == null)
                {
                    Debug.LogWarning("Setting text of StyledText without TextStyle assigned", this);
                }
                else if (useLocalizationKey)
                {
                    Debug.LogError("Setting text of StyledText while using localization key instead of text", this);
                }
                else
                    UpdateInstance();
            }
        }

        public bool UseLocalizationKey => useLocalizationKey;

        public LocalizationKey LocalizationKey
        {
            get => localizationKeyAsLocalizationKey ?? localizationKey;
            set
            {
                // Keeps both the struct and its Key string, so the serialized field matches what
                // the getter returns.
                localizationKeyAsLocalizationKey = value;
                localizationKey = value.Key;
                
                if (textStyle == null)
                {
                    Debug.LogWarning("Setting localizationKey of StyledText without TextStyle assigned");
                }
                else if (!useLocalizationKey)
                {
                    Debug.LogError("Setting text of StyledText while using text instead of localization key");
                }
                else
                    UpdateInstance();
            }
        }

        public float Alpha
        {
            get => alpha;
            set
            {
                alpha = value;
                UpdateInstance();
            }
        }

        public bool RaycastTarget => raycastTarget;

        private void Awake()
        {
            // Without a style nothing is created here; a later setter or language change must
            // trigger the first update.
            if (textStyle != null)
            {
                UpdateInstance();
            }

            if (!refreshLoopStarted && Application.isPlaying)
            {
                StartRefreshLoop();
            }
        }

        private void OnDestroy()
        {
            if (textStyle != null)
            {
                // Outside play mode the components must go at once, since Destroy cannot be used
                // in edit mode.
                DestroyInstances(inEditorMode: !Application.isPlaying);
            }
        }

        public void UpdateInstance()
        {
            // Queues also when UpdateInstanceInternal returns true early because the font material
            // is missing.
            if(UpdateInstanceInternal())
                refreshBackendList.Add(this);
        }

        /// <summary>
        /// Only stores the flag; the shown string changes at the next UpdateInstance.
        /// </summary>
        public void SetUseLocalizationKey(bool isOn)
        {
            useLocalizationKey = isOn;
        }

        private static void StartRefreshLoop()
        {
            refreshLoopStarted = true;
            Routine.Start(RefreshLoopRoutine());
        }

        /// <summary>
        /// Runs forever: each pass refreshes every queued instance by index, clears the list, then
        /// yields null before the next pass.
        /// </summary>
        private static IEnumerator RefreshLoopRoutine()
        {
            while (true)
            {
                for (int i = 0; i < refreshBackendList.Count; i++)
                {
                    refreshBackendList[i].Refresh();
                }
                refreshBackendList.Clear();    
                yield return null;
            }
        }
        
        private bool UpdateInstanceInternal()
        {
            // Unity's overloaded equality is true for destroyed objects, so calls arriving after
            // destruction stop here.
            if (this == null)
            {
                return false;
            }

            if (!gameObject.scene.IsValid())
            {
                return false;
            }

            // Runs before the style check so that a missing style tears down the components.
            CreateInstance();
            if (textStyle == null)
            {
                return false;
            }

            if (textStyle.TMPFontMaterial == null)
            {
                // Backend is not initialised yet (probably Awake() hasn't been called yet), will be redone later
                return true;
            }
            
            textInstance.font = textStyle.TMPFont;
            textInstance.fontSize = textStyle.FontSize;
            textInstance.fontStyle = textStyle.FontStyle;
            textInstance.fontMaterial = textStyle.TMPFontMaterial;
            textInstance.autoSizeTextContainer = false;
            // With BestFit the font size is chosen automatically between the style's MinSize and
            // MaxSize.
            textInstance.enableAutoSizing = BestFit;
            textInstance.fontSizeMin = textStyle.MinSize;
            textInstance.fontSizeMax = textStyle.MaxSize;
            textInstance.characterSpacing = CharacterSpacing;
            textInstance.alignment = TextAlignment.ToTMPTextAlignmentOptions(AlignToCapline);
            textInstance.richText = RichText;
            // Only HorizontalWrapMode.Wrap enables word wrapping; only VerticalWrapMode.Truncate
            // truncates, any other vertical mode overflows.
            textInstance.enableWordWrapping = HorizontalOverflow == HorizontalWrapMode.Wrap;
            textInstance.overflowMode = VerticalOverflow == VerticalWrapMode.Truncate ? TextOverflowModes.Truncate : TextOverflowModes.Overflow;
            textInstance.lineSpacing = LineSpacing;
            textInstance.raycastTarget = RaycastTarget;
            
            var color = TextColor;
            // Example: a resolved colour alpha of 0.8 with Alpha 0.5 gives 0.4.
            color.a *= Alpha;
            textInstance.color = color;

            textInstance.text = UseLocalizationKey ? LocalizationKey.Localized : Text;

            textInstance.UpdateMeshPadding();

            // The outline colour goes to the material through the shader's outline-colour
            // property, and only when the style has an outline.
            if (textStyle.HasOutline)
            {
                textInstance.fontMaterial.SetColor(ShaderUtilities.ID_OutlineColor, OutlineColor);
            }
            return true;
        }

        /// <summary>
        /// Reuses a TextMeshProUGUI already on the GameObject, otherwise adds a
        /// TextMeshProUGUIReadOnly, plus a CanvasRenderer when none is tracked.
        /// </summary>
        private void CreateInstance()
        {
            var gameObject = this.gameObject;
            if (!gameObject.scene.IsValid())
            {
                return;
            }

            if (textStyle == null)
            {
                DestroyInstances(inEditorMode: true);
                return;
            }
            
            // HideAndDontSave keeps these components out of saved data, so they are rebuilt
            // whenever this reference is null.
            if (textInstance == null)
            {
                sizeDelta = RectTransform.sizeDelta;
                textInstance = gameObject.GetComponent<TextMeshProUGUI>();
                if (textInstance == null)
                {
                    if (canvasRendererInstance == null)
                    {
                        canvasRendererInstance = gameObject.GetOrAddComponent<CanvasRenderer>();
                        canvasRendererInstance.hideFlags = HideFlags.HideAndDontSave;
                    }
                    textInstance = gameObject.AddComponent<TextMeshProUGUIReadOnly>();
                }

                // Applied even to a text component that already existed on the object.
                textInstance.hideFlags = HideFlags.HideAndDontSave;
                
                subMeshUIs.Clear();
                // The true argument includes inactive children.
                textInstance.GetComponentsInChildren(true, subMeshUIs);
                if (subUiTextComponentField == null)
                {
                    subUiTextComponentField = typeof(TMP_SubMeshUI).GetField("m_TextComponent", BindingFlags.NonPublic | BindingFlags.Instance);
                }
                for (int i = 0; i < subMeshUIs.Count; i++)
                {
                    var subMesh = subMeshUIs[i];
                    // Sub-meshes stay visible in the hierarchy but are neither saved nor editable.
                    subMesh.gameObject.hideFlags = HideFlags.DontSave | HideFlags.NotEditable;
                    subMesh.hideFlags = HideFlags.DontSave | HideFlags.NotEditable;
                    // Points each sub-mesh's private text-component field at textInstance.
                    subUiTextComponentField.SetValue(subMesh, textInstance);
                }

                // In play mode the size is restored by the next Refresh instead.
                if (!Application.isPlaying)
                {
                    RectTransform.sizeDelta = sizeDelta;
                }
            }
        }
        
        /// <summary>
        /// Does nothing for objects outside a valid scene.
        /// </summary>
        public void DestroyInstances(bool inEditorMode)
        {
            var gameObject = this.gameObject;
            var scene = gameObject.scene;
            if (!scene.IsValid())
            {
                return;
            }
            // Locals keep the components to destroy after the fields are cleared.
            var textInstance = this.textInstance;
            var canvasRendererInstance = this.canvasRendererInstance;
            // The fields are cleared first, so the next CreateInstance builds new components.
            this.textInstance = null;
            this.canvasRendererInstance = null;
            // When true, the components are destroyed immediately; OnDestroy passes true
            // whenever the game is not playing.
            for (int i = 0; i < subMeshUIs.Count; i++)
            {
                var subMesh = subMeshUIs[i];
                if (subMesh != null)
                {
                    DestroyObject(subMesh.gameObject, inEditorMode);
                }
            }
            subMeshUIs.Clear();
            
            if (textInstance != null)
            {
                DestroyObject(textInstance, inEditorMode);
            }
            if (canvasRendererInstance != null)
            {
                DestroyObject(canvasRendererInstance, inEditorMode);
            }
        }

        private static void DestroyObject(UnityEngine.Object obj, bool immediate)
        {
            if (immediate)
                DestroyImmediate(obj);
            else
                Destroy(obj);
        }

        /// <summary>
        /// A lighter pass than UpdateInstanceInternal: re-applies alignment, marks layout, vertices
        /// and material dirty, and restores the stored size.
        /// </summary>
        private void Refresh()
        {
            if (this == null)
            {
                return;
            }

            if (textInstance == null)
            {
                return;
            }

            textInstance.alignment = TextAlignment.ToTMPTextAlignmentOptions(AlignToCapline);
            textInstance.SetAllDirty();
            RectTransform.sizeDelta = sizeDelta;
        }

        /// <summary>
        /// Only stores the value; it takes effect when overrideAlignment is set and the next update
        /// or refresh runs.
        /// </summary>
        public void SetAlignment(TextAnchor textAlignment)
        {
            this.textAlignment = textAlignment;
        }

        void IOnLanguageChanged.OnLanguageChanged()
        {
            // Re-applies settings directly, so the object is not queued for Refresh.
            UpdateInstanceInternal();
        }
    }
}
