/*
 * Validates the twenty USand1AData fields listed below through Field.Check, comparing each
 * returned message exactly and reading data.Valid after every call. Fields that share a name with
 * UClay1Data follow different rules here: FrictionAngle must be positive, and Cohesion refuses
 * only negatives. So rows cannot be copied between the two test classes. The last test shows that
 * Valid reflects the whole form, not just the field checked most recently.
 */
using OpenSeesPL;
using Xunit;

namespace OpenSeesPL.Tests
{
    public class USand1ADataTests
    {
        /// <summary>
        /// There is one row for each field, and all of them share the same rejection text for input
        /// that does not parse.
        /// </summary>
        [Theory]
        [InlineData("MassDensity")]
        [InlineData("MeanConfinement")]
        [InlineData("ConfinementDependenceCoeff")]
        [InlineData("Gmax")]
        [InlineData("Bmax")]
        [InlineData("FrictionAngle")]
        [InlineData("Cohesion")]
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
        [InlineData("NumberOfYieldSurfaces")]
        public void FieldMustBeANumber(string field)
        {
            var data = new USand1AData();
            Assert.Equal("Please enter a number.", Field.Check(data, field, "abc"));
            Assert.False(data.Valid);
        }

        /// <summary>
        /// Zero is used for fields that must be positive, and -1 for those that only forbid
        /// negatives. The count of yield surfaces fails at zero because its floor is 1. The wording
        /// varies between "cannot" and "must not" from field to field, and each row pins the exact
        /// text the form returns.
        /// </summary>
        [Theory]
        [InlineData("MassDensity", "0", "Mass Density must be greater than zero.")]
        [InlineData("MeanConfinement", "0", "Reference Mean Confinement must be greater than zero.")]
        [InlineData("ConfinementDependenceCoeff", "-1", "Confinement Dependence Coeff. must not be less than zero.")]
        [InlineData("Gmax", "0", "Shear Modulus must be greater than zero.")]
        [InlineData("Bmax", "0", "Bulk Modulus must be greater than zero.")]
        [InlineData("FrictionAngle", "0", "Friction Angle must be greater than zero.")]
        [InlineData("Cohesion", "-1", "Cohesion cannot be less than zero.")]
        [InlineData("PeakShearStrain", "0", "Peak Shear Strain must be greater than zero.")]
        [InlineData("FluidMassDensity", "0", "Fluid Mass Density must be greater than zero.")]
        [InlineData("CombinedBulkModulus", "0", "Combined Bulk Modulus must be greater than zero.")]
        [InlineData("HorizontalPermeability", "0", "Horizontal Permeability must be greater than zero.")]
        [InlineData("VerticalPermeability", "0", "Vertical Permeability must be greater than zero.")]
        [InlineData("PhaseTransformationAngle", "-1", "Phase Transformation Angle cannot be less than zero.")]
        [InlineData("ContrationParameter", "-1", "Contration Parameter must not be less than zero.")]
        [InlineData("DilationParameter1", "-1", "Dlation Parameter 1 must not be less than zero.")]
        [InlineData("DilationParameter2", "-1", "Dilation Parameter 2 must not be less than zero.")]
        [InlineData("LiquefactionParameter1", "-1", "Liquefaction Parameter 1 must not be less than zero.")]
        [InlineData("LiquefactionParameter2", "-1", "Liquefaction Parameter 2 must not be less than zero.")]
        [InlineData("LiquefactionParameter3", "-1", "Liquefaction Parameter 3 must not be less than zero.")]
        [InlineData("NumberOfYieldSurfaces", "0", "Number of Yield Surfaces cannot be less than 1.")]
        public void FieldOutOfBounds(string field, string value, string message)
        {
            var data = new USand1AData();
            Assert.Equal(message, Field.Check(data, field, value));
            Assert.False(data.Valid);
        }

        [Fact]
        public void AcceptedValueIsValid()
        {
            // Every field starts at "1", which passes each rule listed above, so MassDensity is
            // the only field that can leave the form invalid during this test.
            var data = new USand1AData { MassDensity = "1", MeanConfinement = "1", ConfinementDependenceCoeff = "1", Gmax = "1",
                Bmax = "1", FrictionAngle = "1", Cohesion = "1", PeakShearStrain = "1", FluidMassDensity = "1", CombinedBulkModulus = "1",
                HorizontalPermeability = "1", VerticalPermeability = "1", PhaseTransformationAngle = "1", ContrationParameter = "1",
                DilationParameter1 = "1", DilationParameter2 = "1", LiquefactionParameter1 = "1", LiquefactionParameter2 = "1",
                LiquefactionParameter3 = "1", NumberOfYieldSurfaces = "1" };
            // MassDensity is made invalid before it is corrected, so the null result and the true
            // Valid below come from recovery and not from a form that was never rejected.
            Field.Check(data, "MassDensity", "abc");
            Assert.Null(Field.Check(data, "MassDensity", "2"));
            Assert.True(data.Valid);
        }

        [Fact]
        public void FieldLeftInvalidKeepsTheFormInvalid()
        {
            // On an empty form, MassDensity is rejected with zero. Accepting Gmax afterwards
            // returns null for that field, but it must not clear the failure recorded for
            // MassDensity.
            var data = new USand1AData();
            Field.Check(data, "MassDensity", "0");
            Assert.Null(Field.Check(data, "Gmax", "1"));
            Assert.False(data.Valid);
        }
    }
}
