namespace Pelsara.MTF.UI.AlertIcons {
    /// <summary>
    /// What an alert source reports through ShowAlertEvent: itself and whether its alert now shows.
    /// </summary>
    public struct ShowAlertInfo {
        public readonly IAlertSource Source;
        public readonly bool HasAlert;

        public ShowAlertInfo(IAlertSource source, bool hasAlert) {
            Source = source;
            HasAlert = hasAlert;
        }
    }
}
