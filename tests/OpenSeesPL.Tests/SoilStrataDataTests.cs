/*
 * Tests SoilStrataData, where the Height rule depends on LayerNo. Layer 1 needs a non-zero height.
 * Later layers may have zero height but not a negative one.
 */
using OpenSeesPL;
using Xunit;

namespace OpenSeesPL.Tests
{
    public class SoilStrataDataTests
    {
        [Theory]
        [InlineData("abc", "Please enter a number.")]
        [InlineData("-1", "Soil Layer Height cannot be less than zero.")]
        public void HeightMustBeANumberNotBelowZero(string value, string message)
        {
            var data = new SoilStrataData { LayerNo = "2" };
            Assert.Equal(message, Field.Check(data, "Height", value));
            Assert.False(data.Valid);
        }

        [Fact]
        public void TopLayerMustHaveAHeight()
        {
            // LayerNo "1" marks the top layer, so a height of 0 gets its own message instead of
            // being accepted.
            var data = new SoilStrataData { LayerNo = "1" };
            Assert.Equal("The Top Soil Layer must have a non-zero height.", Field.Check(data, "Height", "0"));
            Assert.False(data.Valid);
        }

        [Fact]
        public void LowerLayerMayHaveNoHeight()
        {
            var data = new SoilStrataData { LayerNo = "2" };
            Field.Check(data, "Height", "abc");
            Assert.Null(Field.Check(data, "Height", "0"));
            Assert.True(data.Valid);
        }

        [Fact]
        public void ValidFollowsHeightWhicheverFieldIsChecked()
        {
            // Height is bad while the indexer is asked about LayerNo, which reports no error.
            // Valid must still be false because it follows Height.
            var data = new SoilStrataData { LayerNo = "2", Height = "abc" };
            Assert.Null(data["LayerNo"]);
            Assert.False(data.Valid);
        }

        [Fact]
        public void EditingAFieldEnablesApply()
        {
            var data = Field.Bound(new SoilStrataData());
            data.Height = "1";
            Assert.True(data.EnableApply);
        }
    }
}
