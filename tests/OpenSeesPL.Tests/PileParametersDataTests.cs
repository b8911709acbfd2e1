/*
 * Tests PileParametersData, including a rule that ties two fields together. PileLengthAboveSurface
 * must stay below TotalPileLength, so the tests read errors through the indexer for either length
 * and expect the same cross-field message on both. SpacingX and SpacingY must exceed the pile
 * diameter. Field.Bound is used to check that editing a property enables Apply.
 */
using OpenSeesPL;
using Xunit;

namespace OpenSeesPL.Tests
{
    public class PileParametersDataTests
    {
        [Theory]
        [InlineData("PileDiameter")]
        [InlineData("TotalPileLength")]
        [InlineData("PileLengthAboveSurface")]
        [InlineData("PileHeadMass")]
        [InlineData("AxialLoad")]
        [InlineData("NumPilesX")]
        [InlineData("NumPilesY")]
        [InlineData("SpacingX")]
        [InlineData("SpacingY")]
        [InlineData("PierHeight")]
        public void FieldMustBeANumber(string field)
        {
            var data = new PileParametersData();
            Assert.Equal("Please enter a number.", Field.Check(data, field, "abc"));
            Assert.False(data.Valid);
        }

        [Theory]
        [InlineData("PileDiameter", "0", "Pile Diameter must be greater than zero.")]
        [InlineData("PileLengthAboveSurface", "-1", "Pile Length above Ground Surface cannot be less than zero.")]
        [InlineData("PileHeadMass", "-1", "Pile Head Mass cannot be less than zero.")]
        [InlineData("NumPilesX", "0", "Number of Piles along Longitudinal Direction must be greater than zero.")]
        [InlineData("NumPilesY", "0", "Number of Piles along Transverse Direction must be greater than zero.")]
        [InlineData("SpacingX", "1", "Group Spacing in Longitudinal Direction must be greater than Pile Diameter/Side Width.")]
        [InlineData("SpacingY", "1", "Group Spacing in Transverse Direction must be greater than Pile Diameter/Side Width.")]
        [InlineData("PierHeight", "-1", "Pier Height cannot be less than zero.")]
        public void FieldOutOfBounds(string field, string value, string message)
        {
            // TotalPileLength is 10 so that the cross-length rule stays out of the way. A spacing
            // of 1 is expected to fail against Pile Diameter/Side Width.
            var data = new PileParametersData { TotalPileLength = "10" };
            Assert.Equal(message, Field.Check(data, field, value));
            Assert.False(data.Valid);
        }

        [Fact]
        public void TotalPileLengthMustBePositive()
        {
            // The length above ground is -1, which is below the zero total, so the cross-length
            // rule holds. The only expected error is therefore the message saying the total length
            // must be positive.
            var data = new PileParametersData { PileLengthAboveSurface = "-1", TotalPileLength = "0" };
            Assert.Equal("Total Pile Length must be greater than zero.", data["TotalPileLength"]);
            Assert.False(data.Valid);
        }

        [Theory]
        [InlineData("TotalPileLength")]
        [InlineData("PileLengthAboveSurface")]
        public void LengthAboveSurfaceMustBeLessThanTotalLength(string field)
        {
            // Equal lengths of 10 break the rule that the length above ground must be strictly
            // less than the total. The indexer reports this under whichever of the two fields is
            // asked.
            var data = new PileParametersData { TotalPileLength = "10", PileLengthAboveSurface = "10" };
            Assert.Equal("Pile Length above Ground Surface must be less than Total Pile Length.", data[field]);
            Assert.False(data.Valid);
        }

        [Theory]
        [InlineData("TotalPileLength", "PileLengthAboveSurface")]
        [InlineData("PileLengthAboveSurface", "TotalPileLength")]
        public void LengthIsInvalidWhileTheOtherLengthIsNotANumber(string field, string other)
        {
            // After one length becomes non-numeric, the other length reports no error of its own.
            // Valid is still expected to be false.
            var data = new PileParametersData { TotalPileLength = "10", PileLengthAboveSurface = "2" };
            Field.Check(data, other, "abc");
            Assert.Null(data[field]);
            Assert.False(data.Valid);
        }

        [Fact]
        public void AcceptedValueIsValid()
        {
            // Lengths 10 and 2 satisfy the cross-field rule. PileDiameter is left at zero, yet
            // after the error-free TotalPileLength is read, Valid is expected to be true, so Valid
            // follows the field read last.
            var data = new PileParametersData { TotalPileLength = "10", PileLengthAboveSurface = "2" };
            Field.Check(data, "PileDiameter", "0");
            Assert.Null(data["TotalPileLength"]);
            Assert.True(data.Valid);
        }

        [Fact]
        public void EditingAFieldEnablesApply()
        {
            // Wrapping the instance with Field.Bound first is what lets a plain property set turn
            // EnableApply on.
            var data = Field.Bound(new PileParametersData());
            data.PileDiameter = "1";
            Assert.True(data.EnableApply);
        }
    }
}
