/*
 * Simulates a banner in the Unity editor by drawing a grey IMGUI box labelled "Banner" when the
 * development setting for simulated ads is on. ShowBanner marks the banner loaded and reports it
 * shown at once. Removing it clears the flag so nothing is drawn, and tapping the box reports a
 * click through the base class.
 */
using Pelsara.MTF.Tools;
using Pelsara.SafeAreaPlugin;
using UnityEngine;

namespace Pelsara.MTF.Ads
{
    public class BannersEditor : BannersBase
    {
        private bool bannerLoaded;
        private string bannerText;
        private GUIStyle textStyle;

        private void OnGUI()
        {
            if (bannerLoaded == false) return;

            if (textStyle == null)
            {
                textStyle = new GUIStyle(GUIStyle.none);
                textStyle.alignment = TextAnchor.MiddleCenter;
                textStyle.fontSize = 30;
                textStyle.fontStyle = FontStyle.Bold;
                textStyle.normal.textColor = Color.white;
            }

            GUILayout.BeginVertical();
            GUI.color = Color.gray;

            GUILayout.BeginHorizontal();
            // Leaves a margin of 5% of the screen width on each side of the banner.
            GUILayout.Space(Screen.width * 0.05f);

            var rect = GUILayoutUtility.GetRect(GUIContent.none, GUIStyle.none, GUILayout.ExpandWidth(true),
                GUILayout.Height(GetBannerHeight()));
            var safeArea = SafeArea.GetRect();
            
            // Moves the rect down by the screen height minus the safe area's y and height; with
            // 2400, 100 and 2200 that is 100 pixels.
            rect.y += Screen.height - safeArea.y - safeArea.height;
            
            GUILayout.Space(Screen.width * 0.05f);

            GUILayout.EndHorizontal();

            GUI.DrawTexture(rect, Texture2D.whiteTexture);

            GUI.color = Color.white;
            GUI.Label(rect, "Banner", textStyle);

            // An invisible button over the same rect turns a tap into a simulated click.
            if (GUI.Button(rect, GUIContent.none, GUIStyle.none))
            {
                OnAdClicked();
            }

            GUILayout.EndVertical();
        }

        protected override float GetBannerHeight()
        {
            return 0.079166666f * Screen.height;
        }

        public override void ShowBanner()
        {
            // When simulation is off, this clears bannerLoaded and reports nothing.
            bannerLoaded = DevelopmentSettings.SimulateAdsInEditor;
            if (bannerLoaded)
                OnAdShown();
        }

        protected override void RemoveBannerInternal()
        {
            if (bannerLoaded == false) return;
            bannerLoaded = false;
        }

        protected override void RegisterForEvents()
        {
            IMGUIEvents.OnGUIEvent += OnGUI;
        }
    }
}
