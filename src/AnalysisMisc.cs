namespace OpenSeesPL
{
    /// <summary>
    /// Analysis helper that MainWindow creates beside AnalysisEngine; it holds the model document
    /// </summary>
    public class AnalysisMisc
    {
        /// <summary>
        /// Model document the caller assigns after construction; this class never sets it.
        /// </summary>
        public OpenSeesPLDoc plDoc;

        public AnalysisMisc()
        {
        }
    }
}
