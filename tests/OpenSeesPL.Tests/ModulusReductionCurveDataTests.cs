/*
 * Checks that ModulusReductionCurveData refuses non-numeric text in each of its four numeric
 * fields, and that a later good value clears the error and makes Valid true again.
 */
using OpenSeesPL;
using Xunit;

namespace OpenSeesPL.Tests
{
    public class ModulusReductionCurveDataTests
    {
        [Theory]
        [InlineData("MeanConfinement")]
        [InlineData("Gmax")]
        [InlineData("FrictionAngle")]
        [InlineData("Cohesion")]
        public void FieldMustBeANumber(string field)
        {
            var data = new ModulusReductionCurveData();
            Assert.Equal("Please enter a number.", Field.Check(data, field, "abc"));
            Assert.False(data.Valid);
        }

        [Fact]
        public void AcceptedValueIsValid()
        {
            var data = new ModulusReductionCurveData();
            // The non-numeric value first puts the field into an error state, so the next
            // assertion shows that the accepted "2" clears it.
            Field.Check(data, "MeanConfinement", "abc");
            Assert.Null(Field.Check(data, "MeanConfinement", "2"));
            Assert.True(data.Valid);
        }
    }
}
