/*
 * Tests SoilParametersData. Water table depth, interfacing layer thickness and outermost zone
 * thickness must be numbers, and the two thicknesses must be greater than zero. An edit on a
 * Field.Bound instance must enable Apply.
 */
using OpenSeesPL;
using Xunit;

namespace OpenSeesPL.Tests
{
    public class SoilParametersDataTests
    {
        [Theory]
        [InlineData("WaterTableDepth")]
        [InlineData("InterfacingLayerThickness")]
        [InlineData("OutermostZoneThickness")]
        public void FieldMustBeANumber(string field)
        {
            var data = new SoilParametersData();
            Assert.Equal("Please enter a number.", Field.Check(data, field, "abc"));
            Assert.False(data.Valid);
        }

        /// <summary>
        /// WaterTableDepth has no range case here; only its parse check is tested.
        /// </summary>
        [Theory]
        [InlineData("InterfacingLayerThickness", "0", "Interfacing Layer Thickness must be greater than zero.")]
        [InlineData("OutermostZoneThickness", "0", "Outermost Zone Thickness must be greater than zero.")]
        public void FieldOutOfBounds(string field, string value, string message)
        {
            var data = new SoilParametersData();
            Assert.Equal(message, Field.Check(data, field, value));
            Assert.False(data.Valid);
        }

        [Fact]
        public void AcceptedValueIsValid()
        {
            var data = new SoilParametersData();
            // WaterTableDepth goes from text to 2 on a new instance. Valid is expected to be true
            // with both thicknesses left at their defaults.
            Field.Check(data, "WaterTableDepth", "abc");
            Assert.Null(Field.Check(data, "WaterTableDepth", "2"));
            Assert.True(data.Valid);
        }

        [Fact]
        public void EditingAFieldEnablesApply()
        {
            var data = Field.Bound(new SoilParametersData());
            data.WaterTableDepth = "1";
            Assert.True(data.EnableApply);
        }
    }
}
