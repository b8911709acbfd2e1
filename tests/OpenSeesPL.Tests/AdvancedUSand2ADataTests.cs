/*
 * Checks AdvancedUSand2AData's three numeric fields through Field.Check: bad input must give the
 * indexer's message and a false Valid, and Valid must come back true once the bad field is
 * corrected.
 */
using OpenSeesPL;
using Xunit;

namespace OpenSeesPL.Tests
{
    public class AdvancedUSand2ADataTests
    {
        [Theory]
        [InlineData("VuceticPower")]
        [InlineData("PeakShear")]
        [InlineData("ResidualShear")]
        public void FieldMustBeANumber(string field)
        {
            var data = new AdvancedUSand2AData();
            Assert.Equal("Please enter a number.", Field.Check(data, field, "abc"));
            Assert.False(data.Valid);
        }

        /// <summary>
        /// The Vucetic power must be strictly positive, so 0 is rejected; the two shear strengths
        /// reject only negatives, so they are probed with -1.
        /// </summary>
        [Theory]
        [InlineData("VuceticPower", "0", "Vucetic Exponential Power must be greater than zero.")]
        [InlineData("PeakShear", "-1", "Peak Shear Strength cannot be negative.")]
        [InlineData("ResidualShear", "-1", "Residual Shear Strength cannot be negative.")]
        public void FieldOutOfBounds(string field, string value, string message)
        {
            var data = new AdvancedUSand2AData();
            Assert.Equal(message, Field.Check(data, field, value));
            Assert.False(data.Valid);
        }

        [Fact]
        public void AcceptedValueIsValid()
        {
            var data = new AdvancedUSand2AData();
            Field.Check(data, "VuceticPower", "abc");
            Assert.Null(Field.Check(data, "VuceticPower", "2"));
            Assert.True(data.Valid);
        }
    }
}
