/*
 * Tests SoilMeshingData, starting each case from AllGood so that all three fields hold accepted
 * values. Length must not be negative, the layer count must be at least 1, and the ratio must be
 * greater than zero. Valid must stay false while any one field is bad, even when a different field
 * is the one read.
 */
using OpenSeesPL;
using Xunit;

namespace OpenSeesPL.Tests
{
    public class SoilMeshingDataTests
    {
        [Theory]
        [InlineData("Length")]
        [InlineData("NumMeshLayers")]
        [InlineData("Ratio")]
        public void FieldMustBeANumber(string field)
        {
            var data = AllGood();
            Assert.Equal("Please enter a number.", Field.Check(data, field, "abc"));
            Assert.False(data.Valid);
        }

        [Theory]
        [InlineData("Length", "-1", "Length cannot be less than zero.")]
        [InlineData("NumMeshLayers", "0", "Number of Mesh Layers cannot be less than 1.")]
        [InlineData("Ratio", "0", "Element Size Increasing Ratio must be greater than zero.")]
        public void FieldOutOfBounds(string field, string value, string message)
        {
            var data = AllGood();
            Assert.Equal(message, Field.Check(data, field, value));
            Assert.False(data.Valid);
        }

        [Fact]
        public void AcceptedValueIsValidWhenAllFieldsAre()
        {
            var data = AllGood();
            Field.Check(data, "Length", "abc");
            // Zero is accepted for Length, because only negative lengths are refused.
            Assert.Null(Field.Check(data, "Length", "0"));
            Assert.True(data.Valid);
        }

        [Theory]
        [InlineData("Length", "-1")]
        [InlineData("NumMeshLayers", "0")]
        [InlineData("Ratio", "0")]
        [InlineData("Ratio", "abc")]
        public void ValidNeedsAllFieldsGood(string field, string value)
        {
            var data = AllGood();
            Field.Check(data, field, value);
            // The indexer is read for a different field that is still good and returns null, yet
            // Valid stays false. For Length the field read is Ratio; for the other cases it is
            // Length.
            Assert.Null(data[field == "Length" ? "Ratio" : "Length"]);
            Assert.False(data.Valid);
        }

        [Fact]
        public void EditingAFieldEnablesApply()
        {
            var data = Field.Bound(AllGood());
            data.Length = "2";
            Assert.True(data.EnableApply);
        }

        private static SoilMeshingData AllGood()
        {
            return new SoilMeshingData { Length = "1", NumMeshLayers = "1", Ratio = "1" };
        }
    }
}
