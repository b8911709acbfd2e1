namespace OpenSeesPL
{
    public partial class OpenSeesPLDoc
    {
        // m_intFEAType: the Analysis Type radio buttons of the main window
        public enum FEAType
        {
            Pushover = 0,                   // rbtPushover
            Modal = 1,                      // rbtModeShape (.eig files)
            Static = 2,                     // rbtSingleMotionAnalysis (Base Shaking)
            Dynamic = 3,                    // rbtGroundShaking (Multiple Motions)
            /// <summary>
            /// Static and ElastoplasticUPwLinearPC share the value 2, so a switch cannot list both,
            /// and 2 cast back to FEAType shows as only one of the two names.
            /// </summary>
            ElastoplasticUPwLinearPC = 2    // a new model (initVariables): base shaking of elastoplastic u-p soil, linear pile
        }

        // m_intUnit
        public enum Unit
        {
            SI = 0,
            ENGLISH = 1
        }

        // m_intPileType: 0 circular pile mesh, 1 square pile mesh
        public enum PileType
        {
            Single = 0,
            RealPile = 1
        }

        // m_intBeamElementType
        public enum BeamElementType
        {
            Displacement_Based = 0,
            ForceBeamColumn = 1
        }

        // m_intAnalysisType: Advanced Options, Soil Material Elastic (0) / Plastic (1);
        // also the index of the m_intOStest.../m_intOSanalyze... arrays (m_intNumAnalysisTypes)
        public enum AnalysisType
        {
            /// <summary>
            /// The values run from 0 without gaps, which the index use relies on; keep any new
            /// member contiguous.
            /// </summary>
            Static = 0,
            Dynamic = 1,
            GravityAnalysis = 2,
            GravityAnalysis_ForApplyVerticalLoadOnly = 3
        }

        // m_intElement94
        public enum Element94U
        {
            Tied_Normal = 0
        }

        // m_intAppliedLocation
        public enum OutermostZone_Applied
        {
            First_Node = 0
        }

        // m_intPushoverType
        public enum PushoverType
        {
            Force = 0
        }

        // ExportSAP2000
        public enum Version
        {
            v7 = 0,
            v15 = 1
        }
    }
}
