/*
 * Runs the same three kinds of check on UClay2Data as on the other material forms: text that is
 * not a number, values past a bound, and the return of Valid once a field is corrected.
 */
using System.Globalization;
using System.Threading;
using OpenSeesPL;
using Xunit;

namespace OpenSeesPL.Tests
{
    public class UClay2DataTests
    {
        [Theory]
        [InlineData("MassDensity")]
        [InlineData("ShearWaveVelocity")]
        [InlineData("PoissonsRatio")]
        [InlineData("Cohesion")]
        [InlineData("PeakShearStrain")]
        [InlineData("NumberOfYieldSurfaces")]
        public void FieldMustBeANumber(string field)
        {
            var data = new UClay2Data();
            Assert.Equal("Please enter a number.", Field.Check(data, field, "abc"));
            Assert.False(data.Valid);
        }

        /// <summary>
        /// PoissonsRatio is bounded on both sides, so it gets two rows: zero fails the lower limit,
        /// and 1 fails the upper limit of 0.5.
        /// </summary>
        [Theory]
        [InlineData("MassDensity", "0", "Mass Density must be greater than zero.")]
        [InlineData("ShearWaveVelocity", "0", "Shear Wave Velocity must be greater than zero.")]
        [InlineData("PoissonsRatio", "0", "Poisson's Ratio must be greater than zero.")]
        [InlineData("PoissonsRatio", "1", "Poisson's Ratio must be less than 0.5.")]
        [InlineData("Cohesion", "0", "Cohesion must be greater than zero.")]
        [InlineData("PeakShearStrain", "0", "Peak Shear Strain must be greater than zero.")]
        [InlineData("NumberOfYieldSurfaces", "0", "Number of Yield Surfaces cannot be less than 1.")]
        public void FieldOutOfBounds(string field, string value, string message)
        {
            var data = new UClay2Data();
            Assert.Equal(message, Field.Check(data, field, value));
            Assert.False(data.Valid);
        }

        [Fact]
        public void AcceptedValueIsValid()
        {
            // The invariant culture makes "0.4" parse with a dot as the decimal separator,
            // whatever the machine's regional settings are.
            Thread.CurrentThread.CurrentCulture = CultureInfo.InvariantCulture;
            // Every other field gets a value inside its rule, with PoissonsRatio between zero and
            // 0.5, so only MassDensity decides whether Valid becomes true.
            var data = new UClay2Data { ShearWaveVelocity = "1", PoissonsRatio = "0.4", Cohesion = "1", PeakShearStrain = "1",
                NumberOfYieldSurfaces = "1" };
            Field.Check(data, "MassDensity", "abc");
            Assert.Null(Field.Check(data, "MassDensity", "2"));
            Assert.True(data.Valid);
        }
    }
}
