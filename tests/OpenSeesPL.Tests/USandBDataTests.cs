/*
 * Tests USandBData, which combines shear wave velocity and Poisson's ratio with confinement and
 * friction-angle fields. Field.Check feeds raw text into one named field, and data.Valid reads the
 * form's state afterwards.
 */
using OpenSeesPL;
using Xunit;

namespace OpenSeesPL.Tests
{
    public class USandBDataTests
    {
        [Theory]
        [InlineData("MassDensity")]
        [InlineData("ShearWaveVelocity")]
        [InlineData("PoissonsRatio")]
        [InlineData("Cohesion")]
        [InlineData("PeakShearStrain")]
        [InlineData("NumberOfYieldSurfaces")]
        [InlineData("MeanConfinement")]
        [InlineData("ConfinementDependenceCoeff")]
        [InlineData("FrictionAngle")]
        public void FieldMustBeANumber(string field)
        {
            var data = new USandBData();
            Assert.Equal("Please enter a number.", Field.Check(data, field, "abc"));
            Assert.False(data.Valid);
        }

        /// <summary>
        /// PoissonsRatio gets two rows because it is bounded below by zero and above by 0.5.
        /// Cohesion and ConfinementDependenceCoeff use -1, since their messages refuse only values
        /// under zero.
        /// </summary>
        [Theory]
        [InlineData("MassDensity", "0", "Mass Density must be greater than zero.")]
        [InlineData("ShearWaveVelocity", "0", "Shear Wave Velocity must be greater than zero.")]
        [InlineData("PoissonsRatio", "0", "Poisson's Ratio must be greater than zero.")]
        [InlineData("PoissonsRatio", "1", "Poisson's Ratio must be less than 0.5.")]
        [InlineData("Cohesion", "-1", "Cohesion cannot be less than zero.")]
        [InlineData("PeakShearStrain", "0", "Peak Shear Strain must be greater than zero.")]
        [InlineData("NumberOfYieldSurfaces", "0", "Number of Yield Surfaces cannot be less than 1.")]
        [InlineData("MeanConfinement", "0", "Reference Mean Confinement must be greater than zero.")]
        [InlineData("ConfinementDependenceCoeff", "-1", "Confinement Dependence Coeff. must not be less than zero.")]
        [InlineData("FrictionAngle", "0", "Friction Angle must be greater than zero.")]
        public void FieldOutOfBounds(string field, string value, string message)
        {
            var data = new USandBData();
            Assert.Equal(message, Field.Check(data, field, value));
            Assert.False(data.Valid);
        }

        [Fact]
        public void AcceptedValueIsValid()
        {
            var data = new USandBData();
            // "abc" is rejected first, so the accepted "2" must both return null and bring Valid
            // back to true.
            Field.Check(data, "MassDensity", "abc");
            Assert.Null(Field.Check(data, "MassDensity", "2"));
            Assert.True(data.Valid);
        }
    }
}
