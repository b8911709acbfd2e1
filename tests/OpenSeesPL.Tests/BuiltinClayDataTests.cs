/*
 * Checks BuiltinClayData's validation of its clay material fields through Field.Check. Each field
 * must reject text that is not a number with the shared message, and reject a value just outside
 * its bound with its own message, leaving Valid false. The recovery test gives all thirteen fields
 * an accepted value before probing one of them, so the final Valid is checked with every field
 * set.
 */
using OpenSeesPL;
using Xunit;

namespace OpenSeesPL.Tests
{
    public class BuiltinClayDataTests
    {
        /// <summary>
        /// The names must match BuiltinClayData's properties exactly, because GetProperty returns
        /// null for an unknown name and Field.Check would then throw instead of reaching an
        /// assertion.
        /// </summary>
        [Theory]
        [InlineData("MassDensity")]
        [InlineData("MeanConfinement")]
        [InlineData("ConfinementDependenceCoeff")]
        [InlineData("Gmax")]
        [InlineData("Bmax")]
        [InlineData("FrictionAngle")]
        [InlineData("PeakShearStrain")]
        [InlineData("Cohesion")]
        [InlineData("FluidMassDensity")]
        [InlineData("CombinedBulkModulus")]
        [InlineData("HorizontalPermeability")]
        [InlineData("VerticalPermeability")]
        [InlineData("NumberOfYieldSurfaces")]
        public void FieldMustBeANumber(string field)
        {
            var data = new BuiltinClayData();
            Assert.Equal("Please enter a number.", Field.Check(data, field, "abc"));
            Assert.False(data.Valid);
        }

        /// <summary>
        /// For clay, a friction angle of zero is allowed but a negative one is not, while cohesion
        /// must be above zero; the sand tests expect the opposite pair, so the two classes keep
        /// separate bounds. The yield-surface count must be at least 1, so 0 is the first rejected
        /// value.
        /// </summary>
        [Theory]
        [InlineData("MassDensity", "0", "Mass Density must be greater than zero.")]
        [InlineData("MeanConfinement", "0", "Reference Mean Confinement must be greater than zero.")]
        [InlineData("ConfinementDependenceCoeff", "-1", "Confinement Dependence Coeff. cannot be less than zero.")]
        [InlineData("Gmax", "0", "Shear Modulus must be greater than zero.")]
        [InlineData("Bmax", "0", "Bulk Modulus must be greater than zero.")]
        [InlineData("FrictionAngle", "-1", "Friction Angle cannot be less than zero.")]
        [InlineData("PeakShearStrain", "0", "Peak Shear Strain must be greater than zero.")]
        [InlineData("Cohesion", "0", "Cohesion must be greater than zero.")]
        [InlineData("FluidMassDensity", "0", "Fluid Mass Density must be greater than zero.")]
        [InlineData("CombinedBulkModulus", "0", "Combined Bulk Modulus must be greater than zero.")]
        [InlineData("HorizontalPermeability", "0", "Horizontal Permeability must be greater than zero.")]
        [InlineData("VerticalPermeability", "0", "Vertical Permeability must be greater than zero.")]
        [InlineData("NumberOfYieldSurfaces", "0", "Number of Yield Surfaces cannot be less than 1.")]
        public void FieldOutOfBounds(string field, string value, string message)
        {
            var data = new BuiltinClayData();
            Assert.Equal(message, Field.Check(data, field, value));
            Assert.False(data.Valid);
        }

        /// <summary>
        /// Every property is set to 1 in the initializer, which does not go through Field.Check;
        /// MassDensity is then made bad and set back to 2, and Valid must return to true.
        /// </summary>
        [Fact]
        public void AcceptedValueIsValid()
        {
            var data = new BuiltinClayData { MassDensity = "1", MeanConfinement = "1", ConfinementDependenceCoeff = "1", Gmax = "1",
                Bmax = "1", FrictionAngle = "1", PeakShearStrain = "1", Cohesion = "1", FluidMassDensity = "1", CombinedBulkModulus = "1",
                HorizontalPermeability = "1", VerticalPermeability = "1", NumberOfYieldSurfaces = "1" };
            Field.Check(data, "MassDensity", "abc");
            Assert.Null(Field.Check(data, "MassDensity", "2"));
            Assert.True(data.Valid);
        }
    }
}
