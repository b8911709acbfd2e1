/*
 * Tests PileElasticPropertiesData. Youngs Modulus and Shear Modulus must be numbers greater than
 * zero. UnitWeight must be a number not below zero, and its error message refers to Mass Density.
 */
using OpenSeesPL;
using Xunit;

namespace OpenSeesPL.Tests
{
    public class PileElasticPropertiesDataTests
    {
        [Theory]
        [InlineData("YoungsModulus")]
        [InlineData("ShearModulus")]
        [InlineData("UnitWeight")]
        public void FieldMustBeANumber(string field)
        {
            var data = new PileElasticPropertiesData();
            Assert.Equal("Please enter a number.", Field.Check(data, field, "abc"));
            Assert.False(data.Valid);
        }

        [Theory]
        [InlineData("YoungsModulus", "0", "Youngs Modulus must be greater than zero.")]
        [InlineData("ShearModulus", "0", "Shear Modulus must be greater than zero.")]
        [InlineData("UnitWeight", "-1", "Mass Density cannot be less than zero.")]
        public void FieldOutOfBounds(string field, string value, string message)
        {
            var data = new PileElasticPropertiesData();
            Assert.Equal(message, Field.Check(data, field, value));
            Assert.False(data.Valid);
        }

        [Fact]
        public void AcceptedValueIsValid()
        {
            // ShearModulus and UnitWeight start at good values, so Valid depends only on
            // YoungsModulus. That field goes from the number error to an accepted "2".
            var data = new PileElasticPropertiesData { ShearModulus = "1", UnitWeight = "1" };
            Field.Check(data, "YoungsModulus", "abc");
            Assert.Null(Field.Check(data, "YoungsModulus", "2"));
            Assert.True(data.Valid);
        }
    }
}
