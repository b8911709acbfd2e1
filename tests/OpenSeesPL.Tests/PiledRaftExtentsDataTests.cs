/*
 * Tests PiledRaftExtentsData. The pile cap and soil extents in both directions must be numbers and
 * must not be negative. -1 is the out-of-range probe for each field.
 */
using OpenSeesPL;
using Xunit;

namespace OpenSeesPL.Tests
{
    public class PiledRaftExtentsDataTests
    {
        [Theory]
        [InlineData("CapLongExtent")]
        [InlineData("CapTranExtent")]
        [InlineData("SoilLongExtent")]
        [InlineData("SoilTranExtent")]
        public void FieldMustBeANumber(string field)
        {
            // Each case starts from a new instance, so an error left in one field cannot affect
            // the Valid read in another case.
            var data = new PiledRaftExtentsData();
            Assert.Equal("Please enter a number.", Field.Check(data, field, "abc"));
            Assert.False(data.Valid);
        }

        [Theory]
        [InlineData("CapLongExtent", "-1", "Pile Cap Extent in Longitudinal Direction cannot be less than zero.")]
        [InlineData("CapTranExtent", "-1", "Pile Cap Extent in Transverse Direction cannot be less than zero.")]
        [InlineData("SoilLongExtent", "-1", "Soil Extent in Longitudinal Direction cannot be less than zero.")]
        [InlineData("SoilTranExtent", "-1", "Soil Extent in Transverse Direction cannot be less than zero.")]
        public void FieldOutOfBounds(string field, string value, string message)
        {
            var data = new PiledRaftExtentsData();
            Assert.Equal(message, Field.Check(data, field, value));
            Assert.False(data.Valid);
        }

        [Fact]
        public void AcceptedValueIsValid()
        {
            // No field is preset. Valid is expected to become true once CapLongExtent alone is
            // corrected from text to 2.
            var data = new PiledRaftExtentsData();
            Field.Check(data, "CapLongExtent", "abc");
            Assert.Null(Field.Check(data, "CapLongExtent", "2"));
            Assert.True(data.Valid);
        }
    }
}
