namespace OpenSeesPL
{
    // m_intVersion: 0 Edu (m_intEDUCATIONAL_VERSION_VERSION_NUMBER); 1, 8 and 9 are the
    // dongle, full and unrestricted full versions; PL180 is the build of its own
    public enum PLVersion
    {
        EDU = 0,
        PL180 = 180
    }

    // m_intUnit, compared without a cast
    public static class Unit
    {
        public const int SI = 0;
        public const int EN = 1;
    }

    // SingleElement.m_intSoilModelType: 0 PressureIndependMultiYield (U-Clay),
    // 1 PressureDependMultiYield (U-Sand1), 2 PressureDependMultiYield02 (U-Sand2)
    public static class SoilModel_Type
    {
        /// <summary>
        /// 1 is U-Sand1; U-Clay is 0 and U-Sand2 is 2.
        /// </summary>
        public const int PressureDependMultiYield = 1;
    }

    public static class ConstantObject
    {
        // index of cboSoilMaterial in SoilMaterialSelector
        public static class OpenSeesPLSoilModelType
        {
            /// <summary>
            /// Matches soil type 18, which GetDesraSoilValues reads from the m_USand1A_ arrays of
            /// each layer.
            /// </summary>
            public const int USand_1A = 18;
        }

        // m_intUnit
        public static class OpenSeesPLUnit
        {
            /// <summary>
            /// Same value as Unit.EN.
            /// </summary>
            public const int ENGLISH_UNIT = 1;
        }
    }

    // m_intAppliedLocation: 0 pile head, 1 ground surface, 2 user-defined profile
    public enum ApplLoc
    {
        /// <summary>
        /// Pile head (0) is PushoverLoadLocationType.PileHead.
        /// </summary>
        GroundSurface = 1,
        AtDepth = 2
    }

    // m_intLoadingAfterward: rbtKeepLoad, rbtRemoveLoad
    public enum LoadingAfterward
    {
        Keep = 0,
        Remove = 1
    }

    // m_intNonlinearColumnElementType
    public enum NonlinearColumnElementType
    {
        DispBeamColumn = 0
    }

    // m_intSteelMaterialType
    public enum SteelMaterialType
    {
        SteelBilinear = 0
    }

    // m_intCoverMaterialType, m_intCoreMaterialType
    public enum ConcreteMaterialType
    {
        ConfinedConcrete_Ca = 0
    }

    // m_intSoilLayerTypes: index of cboSoilMaterial (0 - 14 built-in sands)
    public enum BuiltInSoilType
    {
        /// <summary>
        /// First of the built-in sands 0 to 14; types 15 to 17 are the built-in clays.
        /// </summary>
        Sand_1 = 0
    }

    // m_intLayerModulusDistributionType
    public enum ModulusDistributionType
    {
        Uniform = 0
    }

    // m_intBeamSectionType
    public enum PileSectionType
    {
        elasticSection = 0
    }

    // m_intBoundaryConditionType: cboBoundaryConditionType index (0 for shear beam analysis)
    public enum BoudaryConditionOption
    {
        ASDEqualDOF = 0
    }

    // m_intBedrock: cboBedrockType index (0 rigid, > 0 dashpots, 4 U-Rock)
    public enum BedrockOption
    {
        /// <summary>
        /// Any value other than 4 is written to DESRA as a rigid base; 4 (U-Rock) is written as an
        /// elastic base.
        /// </summary>
        RigidBedrock = 0
    }

    // m_intElement94: 0 8-node brick, 1 20-node brick, 2 8-node BBar brick
    public enum Element94Type
    {
        FourNodeQuad = 0
    }

    // m_intDampingType: rbtRayleighDamping, rbtLucoDamping
    public enum DampingType
    {
        Rayleigh = 0
    }

    // m_intTangentType: cboStiffnessProportionalTangent index (Initial, Current, Last Committed)
    public enum SoilTangentType
    {
        NoConsistentTangent = 0
    }

    // m_intPushoverType (0 monotonic, 1 cyclic, 2 user-defined), m_intLoadingAfterward
    public enum PushoverLoadType
    {
        ConstDisplacement = 0
    }

    // m_intAppliedLocation: rbtPileHeadPushover
    public enum PushoverLoadLocationType
    {
        PileHead = 0
    }

    // m_intInputMotion: 0 harmonic wave, 1 custom file
    public enum InputMotionType
    {
        /// <summary>
        /// Any other value is read as U-Shake "time acceleration" text when the DESRA motion is
        /// written.
        /// </summary>
        BuiltIn = 0
    }

    // m_intMultiMotion_ComputeResponseType: rbtComputeEntireRecord, rbtComputePartialRecord
    public enum ComputeResponseType
    {
        FreeField = 0
    }

    // m_intOpenSees_algorithm: index of m_lstOpenSeesAlgorithm (cboAlgorithm)
    public enum OpenSeesAlgorithm
    {
        /// <summary>
        /// This is a list index, so reordering m_lstOpenSeesAlgorithm changes what 3 selects.
        /// </summary>
        ModifiedNewton = 3
    }

    // m_intOpenSees_constraints
    public enum OpenSeesConstraints
    {
        Transformation = 0
    }

    // m_intOpenSees_integrator
    public enum OpenSeesIntegrator
    {
        Newmark = 0
    }

    // m_intOpenSees_numberer
    public enum OpenSeesNumberer
    {
        RCM = 0
    }

    // m_intOpenSees_system: index of m_lstOpenSeesSystem ("SparseGEN")
    public enum OpenSeesSystem
    {
        /// <summary>
        /// This is a list index, so reordering m_lstOpenSeesSystem changes what 3 selects.
        /// </summary>
        SparseGeneral = 3
    }

    // m_intOpenSees_test
    public enum OpenSeesTest
    {
        NormDispIncr = 0
    }

    // m_intMassMatrix: rbtConsistentMassMatrix, rbtLumpedMassMatrix
    public enum MassMatrix
    {
        /// <summary>
        /// Consistent mass is 0.
        /// </summary>
        Lumped = 1
    }
}
