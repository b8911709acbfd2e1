/*
 * Checks CyclicPushoverData's two step fields through Field.Check: both must be numbers greater
 * than zero, and Valid must reflect the state of both fields.
 */
using OpenSeesPL;
using Xunit;

namespace OpenSeesPL.Tests
{
    public class CyclicPushoverDataTests
    {
        [Theory]
        [InlineData("NumberOfStepsAt1stCycle")]
        [InlineData("StepIncrement")]
        public void FieldMustBeANumber(string field)
        {
            var data = new CyclicPushoverData();
            Assert.Equal("Please enter a number.", Field.Check(data, field, "abc"));
            Assert.False(data.Valid);
        }

        /// <summary>
        /// Zero is the first rejected value for both fields, since each must be greater than zero.
        /// </summary>
        [Theory]
        [InlineData("NumberOfStepsAt1stCycle", "0", "Number of Steps for the First Cycle must be greater than zero.")]
        [InlineData("StepIncrement", "0", "Step Increment per Cycle must be greater than zero.")]
        public void FieldOutOfBounds(string field, string value, string message)
        {
            var data = new CyclicPushoverData();
            Assert.Equal(message, Field.Check(data, field, value));
            Assert.False(data.Valid);
        }

        [Fact]
        public void AcceptedValueIsValid()
        {
            var data = new CyclicPushoverData();
            Field.Check(data, "NumberOfStepsAt1stCycle", "abc");
            Assert.Null(Field.Check(data, "NumberOfStepsAt1stCycle", "2"));
            Assert.True(data.Valid);
        }

        /// <summary>
        /// A first-cycle step count of 0 is left in place; the accepted StepIncrement of 10 returns
        /// null, yet Valid stays false because the other field still holds its error.
        /// </summary>
        [Fact]
        public void FieldLeftInvalidKeepsTheFormInvalid()
        {
            var data = new CyclicPushoverData();
            Field.Check(data, "NumberOfStepsAt1stCycle", "0");
            Assert.Null(Field.Check(data, "StepIncrement", "10"));
            Assert.False(data.Valid);
        }
    }
}
