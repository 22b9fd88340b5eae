/*
 * Checks that StyledText copies its TextStyle and per-label overrides onto the TextMeshPro
 * component it drives. It also checks that DONumber tweens a number into the label text through a
 * formatter and that DOKill can end the tween early.
 */
using System.Reflection;
using DG.Tweening;
using Pelsara.MTF.UI.Generic;
using TMPro;
using UnityEngine;
using Xunit;
using static TestGame;

public class GenericUITests
{
    /// <summary>
    /// The host stays inactive while the style and the extra fields are assigned. They are all in
    /// place before SetActive(true) starts the component.
    /// </summary>
    static StyledText CreateLabel(params (string field, object value)[] settings)
    {
        var style = ScriptableObject.CreateInstance<TextStyle>();
        Set(style, "fontSize", 24f);
        Set(style, "alignment", TextAnchor.MiddleLeft);
        Set(style, "outlineWidth", 0.2f);
        Set(style, "outlineColor", Color.red);
        var go = new GameObject("Label");
        go.AddComponent<RectTransform>();
        go.SetActive(false);
        var label = go.AddComponent<StyledText>();
        Set(label, "textStyle", style);
        foreach (var (field, value) in settings) Set(label, field, value);
        go.SetActive(true);
        return label;
    }

    [Fact]
    public void StyledTextPutsItsStyleAndOverridesOnTheTextComponent()
    {
        TestGame.Load();
        // The alignment override together with the capline flag turns MiddleRight into
        // CaplineRight. The label is shown at half alpha, as checked on the text colour below.
        var label = CreateLabel(("overrideAlignment", true), ("textAlignment", TextAnchor.MiddleRight), ("alignToCapline", true));
        label.Alpha = 0.5f;
        label.Text = "Hello";

        var text = label.GetComponent<TextMeshProUGUI>();
        Assert.Equal("Hello", text.text);
        Assert.Equal(24f, text.fontSize);
        Assert.Equal(TextAlignmentOptions.CaplineRight, text.alignment);
        Assert.Equal(0.5f, text.color.a);
        Assert.True(text.enableWordWrapping);
        // The outline colour goes on the text's own material, not on the style's shared one.
        Assert.Equal(Color.red, text.fontMaterial.GetColor("_OutlineColor"));
        Assert.NotEqual(Color.red, label.TextStyle.TMPFontMaterial.GetColor("_OutlineColor"));

        // The style's own MiddleLeft, converted with the capline flag false, gives plain Left.
        Assert.Equal(TextAlignmentOptions.Left, label.TextStyle.Alignment.ToTMPTextAlignmentOptions(false));
    }

    [Fact]
    public void DONumberCountsThroughTheFormatterAndDOKillStopsIt()
    {
        TestGame.Load();
        var label = CreateLabel();
        // Counts from 0 to 100 over one second. The text is already "0 coins" before any frame
        // runs.
        label.DONumber(0, 100, 1f, value => value + " coins");
        Assert.Equal("0 coins", label.Text);
        Engine.RunFrame(0.5f);
        // Halfway through, the value lies strictly between the two ends. The exact eased value is
        // not pinned down.
        Assert.InRange(int.Parse(label.Text.Split(' ')[0]), 1, 99);
        Engine.RunFrame(0.6f);
        Assert.Equal("100 coins", label.Text);

        label.DONumber(100, 0, 1f, value => value.ToString());
        // DOKill(true) completes the tween before killing it, so the text jumps straight to the
        // end value 0.
        label.DOKill(true);
        Assert.Equal("0", label.Text);
    }
}
