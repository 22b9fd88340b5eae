/*
 * Checks how career objectives built from the career paths sheet count game events. The pirate
 * path's first three requirements are a minigame, a daily gift and a food objective, and each
 * listens for its own event. The test then checks completion, the alert and release.
 */
using System.Collections.Generic;
using Pelsara.MTF;
using Pelsara.MTF.CareerPaths;
using Pelsara.MTF.Gameplay.Food;
using Pelsara.MTF.Objectives;
using Xunit;

public class ObjectiveTests
{
    [Fact]
    public void CareerObjectivesCountGameEventsUntilComplete()
    {
        TestGame.Start();

        // Starting the pirate career makes its objectives from the career paths sheet.
        var requirements = new List<Objective>();
        CareerPath.MametchiPirate.GenerateRequirements(requirements);
        var lines = Assert.IsType<MinigameObjective>(requirements[0]);
        var gifts = Assert.IsType<DailyGiftObjective>(requirements[1]);
        var fruit = Assert.IsType<FoodItemObjective>(requirements[2]);

        Events.Minigame.MatchThree.OnLineClear.Dispatch(3);
        // A stack event is from another minigame and must not count as line clears, just as the
        // tortilla below does not count as fruit.
        Events.Minigame.Stack.OnStackPlatform.Dispatch(9);
        Events.Game.DailyGifts.OnObtained.Dispatch();
        Events.Game.Activities.Eating.OnEaten.Dispatch(FoodItem.Apple);
        Events.Game.Activities.Eating.OnEaten.Dispatch(FoodItem.Tortilla);
        Assert.Equal(3, lines.CurrentCount);
        // One daily gift gives half progress, so this objective needs two.
        Assert.Equal(0.5f, gifts.Progress);
        Assert.Equal(1, fruit.CurrentCount);

        // 7 lines of 5: complete, with an alert until seen.
        Events.Minigame.MatchThree.OnLineClear.Dispatch(4);
        Assert.True(lines.IsComplete && lines.HasAlert);
        lines.ReportAlertSeen();
        Assert.False(lines.HasAlert);

        // Released objectives count nothing more.
        requirements.ForEach(objective => objective.Release());
        // After Release the food objective no longer hears OnEaten, so its count stays at 1.
        Events.Game.Activities.Eating.OnEaten.Dispatch(FoodItem.Apple);
        Assert.Equal(1, fruit.CurrentCount);
    }
}
