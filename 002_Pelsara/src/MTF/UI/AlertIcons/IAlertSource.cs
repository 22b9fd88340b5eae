using System;

namespace Pelsara.MTF.UI.AlertIcons {
  /// <summary>
  /// Implementers raise ShowAlertEvent with a ShowAlertInfo; ICareerPathService is one of them.
  /// </summary>
  public interface IAlertSource {
    event Action<ShowAlertInfo> ShowAlertEvent;
  }
}
