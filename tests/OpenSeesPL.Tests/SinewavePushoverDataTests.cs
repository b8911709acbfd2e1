/*
 * Tests SinewavePushoverData. Frequency and Duration must be numbers greater than zero. Slope must
 * be a number not below zero.
 */
using OpenSeesPL;
using Xunit;

namespace OpenSeesPL.Tests
{
    public class SinewavePushoverDataTests
    {
        [Theory]
        [InlineData("Frequency")]
        [InlineData("Duration")]
        [InlineData("Slope")]
        public void FieldMustBeANumber(string field)
        {
            var data = new SinewavePushoverData();
            Assert.Equal("Please enter a number.", Field.Check(data, field, "abc"));
            Assert.False(data.Valid);
        }

        [Theory]
        [InlineData("Frequency", "0", "Frequency must be greater than zero.")]
        [InlineData("Duration", "0", "Duration must be greater than zero.")]
        [InlineData("Slope", "-1", "Amplitude Increasing Slope must be not less than zero.")]
        public void FieldOutOfBounds(string field, string value, string message)
        {
            var data = new SinewavePushoverData();
            // Slope is probed with -1 rather than 0, which matches its not-less-than-zero rule.
            Assert.Equal(message, Field.Check(data, field, value));
            Assert.False(data.Valid);
        }

        [Fact]
        public void AcceptedValueIsValid()
        {
            // Duration and Slope start at good values, so Valid depends only on the Frequency
            // check, which goes from text to an accepted 2.
            var data = new SinewavePushoverData { Duration = "1", Slope = "1" };
            Field.Check(data, "Frequency", "abc");
            Assert.Null(Field.Check(data, "Frequency", "2"));
            Assert.True(data.Valid);
        }
    }
}
