/*
 * Checks that a coin counter first shows the player's balance formatted in the current culture.
 * After the balance jumps to 2,500,000, it must count toward the new amount over time and end on
 * the shortened form 2.5m.
 */
using System.Globalization;
using System.Reflection;
using Pelsara.MTF.Currencies;
using Pelsara.MTF.Player;
using Pelsara.MTF.UI.Currencies;
using Pelsara.MTF.UI.Generic;
using TMPro;
using UnityEngine;
using Xunit;
using static TestGame;

public class CurrencyUITests
{
    [Fact]
    public void PlayerCurrencyGUICountsToTheNewAmountAndShortensMillions()
    {
        TestGame.Start();
        PlayerData player = PlayerData.Instance;
        var coins = player.Currencies[CurrencyID.Coins];
        // Adding the difference sets the balance to exactly 1234, whatever it held before.
        coins.Add(1234 - coins.Value);

        var go = new GameObject("Coins");
        go.AddComponent<RectTransform>();
        go.SetActive(false);
        var amount = go.AddComponent<StyledText>();
        Set(amount, "textStyle", ScriptableObject.CreateInstance<TextStyle>());
        var gui = go.AddComponent<PlayerCurrencyGUI>();
        Set(gui, "targetCurrencyID", CurrencyID.Coins);
        Set(gui, "amountText", amount);
        go.SetActive(true);
        // Under en-US culture, for example, this expects "1,234".
        Assert.Equal(1234.ToString("N0", CultureInfo.CurrentCulture), go.GetComponent<TextMeshProUGUI>().text);

        coins.Add(2500000 - 1234);
        // After 0.5 s the text must not yet read 2.5m; after a further 0.6 s (1.1 s in all) it
        // must.
        Engine.RunFrame(0.5f);
        Assert.NotEqual(2.5f.ToString("F1", CultureInfo.CurrentCulture) + "m", amount.Text);
        Engine.RunFrame(0.6f);
        Assert.Equal(2.5f.ToString("F1", CultureInfo.CurrentCulture) + "m", amount.Text);
    }
}
