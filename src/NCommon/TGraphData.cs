namespace NCommon
{
    /// <summary>
    /// The levels of one audio track for CtrlDisplayGraph. A new one has no samples and draws
    /// nothing.
    /// </summary>
    public class TGraphData
    {
        /// <summary>
        /// Length in ms that iData covers; 0 means there is no graph.
        /// </summary>
        public int iPeriod;

        /// <summary>
        /// One 16-bit peak level a sample, spread evenly over iPeriod.
        /// </summary>
        public short[] iData = new short[0];
    }
}
