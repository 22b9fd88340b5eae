using System;

namespace Pelsara.MTF.UI.AlertIcons {
  /// <summary>
  /// Reports whether an alert is pending and lets callers mark it seen. Implementers raise
  /// ShowAlertEvent with a ShowAlertInfo; ICareerPathService is one of them.
  /// </summary>
  public interface IAlertSource {
    event Action<ShowAlertInfo> ShowAlertEvent;

    // info
    bool HasAlert { get; }

    // logic
    void ReportAlertSeen();
  }
}
