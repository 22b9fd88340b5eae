namespace UnityEngine.UI.Extensions
{
    /// <summary>
    /// The resolution mode of the line.
    /// </summary>
    public enum ResolutionMode
    {
        /// <summary>
        /// No resolution is used, just the control points
        /// </summary>
        None,
        /// <summary>
        /// Resolution is determined by the <see cref="UITubeRenderer.MaxResolution"/> multiplied by the number of segments
        /// </summary>
        PerSegment,
        /// <summary>
        /// Resolution is determined by the <see cref="UITubeRenderer.MaxResolution"/>
        /// </summary>
        PerLine
    }
}
