/*
 * Tests SingleMotionData. Per-axis frequencies and cycle counts must be positive, and cycle counts
 * must be whole numbers. Scale factors need only be numbers and may be negative. Free vibration
 * duration must not be negative.
 */
using OpenSeesPL;
using Xunit;

namespace OpenSeesPL.Tests
{
    public class SingleMotionDataTests
    {
        /// <summary>
        /// Builds an instance in which every field holds an accepted value. Each test then changes
        /// one field, so any failure comes from that field.
        /// </summary>
        private static SingleMotionData Defaults()
        {
            return new SingleMotionData
            {
                FrequencyX = "1", FrequencyY = "1", FrequencyZ = "1",
                NumberOfCyclesX = "5", NumberOfCyclesY = "5", NumberOfCyclesZ = "5",
                ScaleFactorX = "1", ScaleFactorY = "1", ScaleFactorZ = "1",
                FreeVibrationDuration = "0"
            };
        }

        [Theory]
        [InlineData("FrequencyX", "abc", "Please enter a number.")]
        [InlineData("FrequencyY", "0", "Frequency must be greater than zero.")]
        [InlineData("NumberOfCyclesZ", "2.5", "Please enter an integer.")]
        [InlineData("NumberOfCyclesX", "0", "Number of Cycles must be greater than zero.")]
        [InlineData("ScaleFactorY", "abc", "Please enter a number.")]
        [InlineData("FreeVibrationDuration", "-1", "Free Vibration Duration cannot be negative.")]
        public void FieldIsRefused(string field, string value, string message)
        {
            var data = Defaults();
            Assert.Equal(message, Field.Check(data, field, value));
            Assert.False(data.Valid);
        }

        [Fact]
        public void NegativeScaleFactorIsAccepted()
        {
            var data = Defaults();
            Assert.Null(Field.Check(data, "ScaleFactorZ", "-2"));
            Assert.True(data.Valid);
        }

        [Fact]
        public void ValidChecksEveryFieldNotOnlyTheLastOneEdited()
        {
            // FrequencyZ is made invalid, and then a good ScaleFactorX returns null. Valid must
            // stay false because the form is judged on all fields.
            var data = Defaults();
            Field.Check(data, "FrequencyZ", "0");
            Assert.Null(Field.Check(data, "ScaleFactorX", "2"));
            Assert.False(data.Valid);
        }
    }
}
