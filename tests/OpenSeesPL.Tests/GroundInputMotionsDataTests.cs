/*
 * Checks GroundInputMotionsData's time settings through IDataErrorInfo. Besides a bound on each
 * field, there is a cross-field rule that the start time must lie before the end time, and it is
 * reported on both fields.
 */
using OpenSeesPL;
using Xunit;

namespace OpenSeesPL.Tests
{
    public class GroundInputMotionsDataTests
    {
        /// <summary>
        /// EndTime is set to 10 first, so that StartTime -1 or TimeStep 0 fails on its own bound
        /// and not on the start/end rule; the values are passed as doubles rather than text.
        /// </summary>
        [Theory]
        [InlineData("FreeVibrationDuration", -1, "Free Virbation Duration cannot be negative.")]
        [InlineData("StartTime", -1, "The Starting Time cannot be negative.")]
        [InlineData("EndTime", 0, "The Ending Time must be greater than zero.")]
        [InlineData("TimeStep", 0, "The Computation Time Step must be greater than zero.")]
        public void FieldOutOfBounds(string field, double value, string message)
        {
            var data = new GroundInputMotionsData { EndTime = 10 };
            Assert.Equal(message, Field.Check(data, field, value));
            Assert.False(data.Valid);
        }

        /// <summary>
        /// Equal start and end times of 10 fail from both sides, so the rule is strict, and each
        /// field's message names the other field.
        /// </summary>
        [Theory]
        [InlineData("StartTime", "The Starting Time must be less than the Ending Time.")]
        [InlineData("EndTime", "The Ending Time must be greater than the Starting Time.")]
        public void StartTimeMustBeBeforeEndTime(string field, string message)
        {
            var data = new GroundInputMotionsData { StartTime = 10, EndTime = 10 };
            Assert.Equal(message, data[field]);
            Assert.False(data.Valid);
        }

        /// <summary>
        /// Raising EndTime to 20 clears its error and Valid returns to true, so the cross-field
        /// error is worked out again from the current values.
        /// </summary>
        [Fact]
        public void AcceptedValueIsValid()
        {
            var data = new GroundInputMotionsData { StartTime = 10, EndTime = 10, TimeStep = 1 };
            Assert.NotNull(data["EndTime"]);
            data.EndTime = 20;
            Assert.Null(data["EndTime"]);
            Assert.True(data.Valid);
        }

        /// <summary>
        /// EndTime gives no error on its own, yet the negative free vibration duration keeps Valid
        /// false.
        /// </summary>
        [Fact]
        public void FieldLeftInvalidKeepsTheFormInvalid()
        {
            var data = new GroundInputMotionsData { EndTime = 10, TimeStep = 1, FreeVibrationDuration = -1 };
            Assert.NotNull(data["FreeVibrationDuration"]);
            Assert.Null(data["EndTime"]);
            Assert.False(data.Valid);
        }
    }
}
