/*
 * Service contract for the player's career path. It starts a path, exposes requirement objectives
 * and overall progress, accepts progress reports for a requirement, and records whether the coin
 * and diamond rewards were received. Through IAlertSource it also raises alerts and accepts seen
 * reports.
 */
using System.Collections.Generic;
using Pelsara.MTF.CareerPaths;
using Pelsara.MTF.Objectives;
using Pelsara.MTF.UI.AlertIcons;

namespace Pelsara.MTF.Player {
  [Pelsara.Framework.Services.ServiceInterface]
  public interface ICareerPathService : IAlertSource {
    CareerPath CurrentCareerPath { get; }

    List<Objective> Requirements { get; }

    float Progress { get; }

    T GetRequirementOfType<T>() where T : Objective;

    bool HasCareer { get; }

    bool IsComplete { get; }

    void ReportProgress(Objective careerPathRequirement);

    void StartCareerPath(CareerPath targetItem);

    bool HasReceivedCoinsReward { get; }

    bool HasReceivedDiamondsReward { get; }

    void ReceivedCoinsReward();

    void ReceivedDiamondsReward();
  }
}
