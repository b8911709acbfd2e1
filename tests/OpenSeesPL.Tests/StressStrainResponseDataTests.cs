/*
 * Tests StressStrainResponseData. It has the same soil-material and loading fields and messages as
 * the SoilElementData tests, plus DisplacementIncrementPerSecond, ComputationTime and
 * ConfinementLevels. Every numeric field must reject non-numeric text. Each range case probes just
 * outside its rule: 0 for fields that must be positive, -1 for fields that must not be negative.
 * ConfinementLevels is refused when empty.
 */
using OpenSeesPL;
using Xunit;

namespace OpenSeesPL.Tests
{
    public class StressStrainResponseDataTests
    {
        /// <summary>
        /// The 25 fields listed are the 23 from the SoilElementData tests plus
        /// DisplacementIncrementPerSecond and ComputationTime. Each is probed with the same text
        /// "abc".
        /// </summary>
        [Theory]
        [InlineData("MassDensity")]
        [InlineData("MeanConfinement")]
        [InlineData("ConfinementDependenceCoeff")]
        [InlineData("Gmax")]
        [InlineData("Bmax")]
        [InlineData("FrictionAngle")]
        [InlineData("PeakShearStrain")]
        [InlineData("FluidMassDensity")]
        [InlineData("CombinedBulkModulus")]
        [InlineData("HorizontalPermeability")]
        [InlineData("VerticalPermeability")]
        [InlineData("PhaseTransformationAngle")]
        [InlineData("ContrationParameter")]
        [InlineData("DilationParameter1")]
        [InlineData("DilationParameter2")]
        [InlineData("LiquefactionParameter1")]
        [InlineData("LiquefactionParameter2")]
        [InlineData("LiquefactionParameter3")]
        [InlineData("Cohesion")]
        [InlineData("NumberOfYieldSurfaces")]
        [InlineData("ContrationParameter3")]
        [InlineData("NumberOfSteps")]
        [InlineData("LoadIncrementPerStep")]
        [InlineData("DisplacementIncrementPerSecond")]
        [InlineData("ComputationTime")]
        public void FieldMustBeANumber(string field)
        {
            var data = new StressStrainResponseData();
            Assert.Equal("Please enter a number.", Field.Check(data, field, "abc"));
            Assert.False(data.Valid);
        }

        /// <summary>
        /// For the shared fields the messages match the SoilElementData tests word for word, and
        /// both extra fields must be greater than zero. NumberOfYieldSurfaces is probed with 0
        /// because its lower bound is 1, not zero.
        /// </summary>
        [Theory]
        [InlineData("MassDensity", "0", "Mass Density must be greater than zero.")]
        [InlineData("MeanConfinement", "0", "Reference Mean Confinement must be greater than zero.")]
        [InlineData("ConfinementDependenceCoeff", "-1", "Confinement Dependence Coeff. must not be less than zero.")]
        [InlineData("Gmax", "0", "Shear Modulus must be greater than zero.")]
        [InlineData("Bmax", "0", "Bulk Modulus must be greater than zero.")]
        [InlineData("FrictionAngle", "-1", "Friction Angle cannot be less than zero.")]
        [InlineData("PeakShearStrain", "0", "Peak Shear Strain must be greater than zero.")]
        [InlineData("FluidMassDensity", "0", "Fluid Mass Density must be greater than zero.")]
        [InlineData("CombinedBulkModulus", "0", "Combined Bulk Modulus must be greater than zero.")]
        [InlineData("HorizontalPermeability", "0", "Horizontal Permeability must be greater than zero.")]
        [InlineData("VerticalPermeability", "0", "Vertical Permeability must be greater than zero.")]
        [InlineData("PhaseTransformationAngle", "-1", "Phase Transformation Angle cannot be less than zero.")]
        [InlineData("ContrationParameter", "-1", "Contration Parameter must not be less than zero.")]
        [InlineData("DilationParameter1", "-1", "Dilation Parameter 1 must not be less than zero.")]
        [InlineData("DilationParameter2", "-1", "Dilation Parameter 2 must not be less than zero.")]
        [InlineData("LiquefactionParameter1", "-1", "Liquefaction Parameter 1 must not be less than zero.")]
        [InlineData("LiquefactionParameter2", "-1", "Liquefaction Parameter 2 must not be less than zero.")]
        [InlineData("LiquefactionParameter3", "-1", "Liquefaction Parameter 3 must not be less than zero.")]
        [InlineData("Cohesion", "-1", "Cohesion cannot be less than zero.")]
        [InlineData("NumberOfYieldSurfaces", "0", "Number of Yield Surfaces cannot be less than 1.")]
        [InlineData("ContrationParameter3", "-1", "Contration Parameter 3 must not be less than zero.")]
        [InlineData("NumberOfSteps", "0", "Number of Steps must be greater than zero.")]
        [InlineData("LoadIncrementPerStep", "0", "Load Increment per Step must be greater than zero.")]
        [InlineData("DisplacementIncrementPerSecond", "0", "Displacement Increment per Second must be greater than zero.")]
        [InlineData("ComputationTime", "0", "Computation Time must be greater than zero.")]
        public void FieldOutOfBounds(string field, string value, string message)
        {
            // A new instance per case keeps one field's error from affecting the next case.
            var data = new StressStrainResponseData();
            Assert.Equal(message, Field.Check(data, field, value));
            Assert.False(data.Valid);
        }

        [Fact]
        public void AcceptedValueIsValid()
        {
            // Only MassDensity is touched. It goes from the number error to an accepted 2, after
            // which Valid is expected to be true.
            var data = new StressStrainResponseData();
            Field.Check(data, "MassDensity", "abc");
            Assert.Null(Field.Check(data, "MassDensity", "2"));
            Assert.True(data.Valid);
        }

        [Fact]
        public void ConfinementLevelsMustNotBeEmpty()
        {
            // ConfinementLevels is checked with an empty string. It must return its own emptiness
            // message, not the number message the other fields use.
            var data = new StressStrainResponseData();
            Assert.Equal("Confinement cannot be empty.", Field.Check(data, "ConfinementLevels", ""));
            Assert.False(data.Valid);
        }
    }
}
