namespace Pelsara.MTF.UI.AlertIcons {
    /// <summary>
    /// Reports whether an alert is pending and lets callers mark it seen.
    /// </summary>
    public interface IAlertSource {
        // info
        bool HasAlert { get; }

        // logic
        void ReportAlertSeen();
    }
}
