/*
 * Checks the two fields of URockData, density and shear wave velocity, through Field.Check. Text
 * that is not a number and a value of zero are both refused and leave Valid false.
 */
using OpenSeesPL;
using Xunit;

namespace OpenSeesPL.Tests
{
    public class URockDataTests
    {
        [Theory]
        [InlineData("URockRho")]
        [InlineData("URockVs")]
        public void FieldMustBeANumber(string field)
        {
            var data = new URockData();
            Assert.Equal("Please enter a number.", Field.Check(data, field, "abc"));
            Assert.False(data.Valid);
        }

        [Theory]
        [InlineData("URockRho", "0", "Mass Density must be greater than zero.")]
        [InlineData("URockVs", "0", "Shear Wave Velocity must be greater than zero.")]
        public void FieldOutOfBounds(string field, string value, string message)
        {
            var data = new URockData();
            Assert.Equal(message, Field.Check(data, field, value));
            Assert.False(data.Valid);
        }

        [Fact]
        public void AcceptedValueIsValid()
        {
            var data = new URockData();
            // This call leaves URockRho invalid, so the accepted value on the next line must
            // return null and set Valid back to true.
            Field.Check(data, "URockRho", "abc");
            Assert.Null(Field.Check(data, "URockRho", "2"));
            Assert.True(data.Valid);
        }
    }
}
