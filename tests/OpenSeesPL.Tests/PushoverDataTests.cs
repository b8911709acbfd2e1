/*
 * Tests PushoverData. Step count, computation time, time step and loading duration must be greater
 * than zero, and loading height must not be negative. The force, moment, displacement, rotation
 * and surface-load components are tested only for parsing. The class also checks that an edit on a
 * Field.Bound instance enables Apply, and that Valid covers every field, not only the one checked
 * last.
 */
using OpenSeesPL;
using Xunit;

namespace OpenSeesPL.Tests
{
    public class PushoverDataTests
    {
        [Theory]
        [InlineData("TotalNumberOfSteps")]
        [InlineData("ComputationTime")]
        [InlineData("TimeStep")]
        [InlineData("LoadingDuration")]
        [InlineData("LoadingHeight")]
        [InlineData("ForceX")]
        [InlineData("ForceY")]
        [InlineData("ForceZ")]
        [InlineData("MomentX")]
        [InlineData("MomentY")]
        [InlineData("MomentZ")]
        [InlineData("DisplacementX")]
        [InlineData("DisplacementY")]
        [InlineData("DisplacementZ")]
        [InlineData("RotationX")]
        [InlineData("RotationY")]
        [InlineData("RotationZ")]
        [InlineData("SurfaceLoadX")]
        [InlineData("SurfaceLoadY")]
        [InlineData("SurfaceLoadZ")]
        public void FieldMustBeANumber(string field)
        {
            // The load components appear here but not in FieldOutOfBounds, so only their parse
            // check is tested.
            var data = new PushoverData();
            Assert.Equal("Please enter a number.", Field.Check(data, field, "abc"));
            Assert.False(data.Valid);
        }

        [Theory]
        [InlineData("TotalNumberOfSteps", "0", "Total Number of Steps must be greater than zero.")]
        [InlineData("ComputationTime", "0", "Computation Time must be greater than zero.")]
        [InlineData("TimeStep", "0", "Time Step must be greater than zero.")]
        [InlineData("LoadingDuration", "0", "Loading Duration must be greater than zero.")]
        [InlineData("LoadingHeight", "-1", "Loading Height cannot be less than zero.")]
        public void FieldOutOfBounds(string field, string value, string message)
        {
            var data = new PushoverData();
            Assert.Equal(message, Field.Check(data, field, value));
            Assert.False(data.Valid);
        }

        [Fact]
        public void AcceptedValueIsValid()
        {
            var data = new PushoverData();
            Field.Check(data, "TotalNumberOfSteps", "abc");
            Assert.Null(Field.Check(data, "TotalNumberOfSteps", "2"));
            Assert.True(data.Valid);
        }

        [Fact]
        public void EditingAFieldEnablesApply()
        {
            // EnableApply is expected to be true after a plain property set, which needs the
            // instance returned by Field.Bound.
            var data = Field.Bound(new PushoverData());
            data.TimeStep = "1";
            Assert.True(data.EnableApply);
        }

        [Fact]
        public void FieldLeftInvalidKeepsTheFormInvalid()
        {
            // TimeStep is left at zero with its error. The later good TotalNumberOfSteps returns
            // null, yet Valid must stay false because TimeStep is still bad.
            var data = new PushoverData();
            Field.Check(data, "TimeStep", "0");
            Assert.Null(Field.Check(data, "TotalNumberOfSteps", "10"));
            Assert.False(data.Valid);
        }
    }
}
