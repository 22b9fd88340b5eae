/*
 * Checks that game events land in the DeltaDNA instance's recorded events with their parameters
 * while an AnalyticsService exists, and that nothing is recorded without one.
 */
using System.Collections.Generic;
using DeltaDNA;
using Pelsara.MTF.Analytics;
using UnityEngine;
using Xunit;

public class AnalyticsTests
{
    /// <summary>
    /// Takes the newest recorded event, fails the test if it has another name, and returns its
    /// parameter dictionary.
    /// </summary>
    static Dictionary<string, object> LastSent(string name)
    {
        var sent = DDNA.Instance.RecordedEvents[DDNA.Instance.RecordedEvents.Count - 1];
        Assert.Equal(name, sent.Name);
        return sent.Parameters;
    }

    [Fact]
    public void EventsReachTheAnalyticsServiceWithTheirParameters()
    {
        TestGame.Load();
        // Clearing first lets the count check at the end see only this test's three sends.
        DDNA.Instance.RecordedEvents.Clear();
        new GameObject("Analytics").AddComponent<AnalyticsService>();

        PettingPetMeEvent.Send(0.3f);
        var tutorial = LastSent("tutorial");
        Assert.Equal(8, tutorial["step"]);
        Assert.Equal("petting", tutorial["stepLevel"]);
        Assert.Equal("pet_me", tutorial["stepName"]);
        // The completion of 0.3 passed to Send is expected as the whole percentage 30.
        Assert.Equal(30, tutorial["stepCompletion"]);
        Assert.Equal("flag", tutorial["UIType"]);

        GoBackToHomeTamatown2Event.Send();
        Assert.Equal(73, LastSent("tutorial")["step"]);

        AchievementEvent.Send(AchievementEvent.AchievmentType.level_up, "Level 2");
        Assert.Equal("level_up", LastSent("achievement")["achievmentType"]);
        // Three Send calls must give exactly three recorded events, one each.
        Assert.Equal(3, DDNA.Instance.RecordedEvents.Count);
    }

    [Fact]
    public void WithoutAnAnalyticsServiceEventsAreDropped()
    {
        TestGame.Load();
        DDNA.Instance.RecordedEvents.Clear();

        // No AnalyticsService was created in this test, so the send must leave the cleared list
        // empty.
        BuyFoodBuyAppleEvent.Send();

        Assert.Empty(DDNA.Instance.RecordedEvents);
    }
}
