/*
 * Tests PileSectionPropertiesData. The four cracked factors must be numbers greater than zero.
 * Each derived Cracked value is expected to equal its factor times the matching section property,
 * and to be blank when the factor is bad.
 */
using OpenSeesPL;
using Xunit;

namespace OpenSeesPL.Tests
{
    public class PileSectionPropertiesDataTests
    {
        [Theory]
        [InlineData("CrackedAFactor")]
        [InlineData("CrackedIyFactor")]
        [InlineData("CrackedIzFactor")]
        [InlineData("CrackedJxFactor")]
        public void FieldMustBeANumber(string field)
        {
            var data = new PileSectionPropertiesData();
            Assert.Equal("Please enter a number.", Field.Check(data, field, "abc"));
            Assert.False(data.Valid);
        }

        [Theory]
        [InlineData("CrackedAFactor", "0", "Cracked Factor must be greater than zero.")]
        [InlineData("CrackedIyFactor", "0", "Cracked Factor must be greater than zero.")]
        [InlineData("CrackedIzFactor", "0", "Cracked Factor must be greater than zero.")]
        [InlineData("CrackedJxFactor", "0", "Cracked Factor must be greater than zero.")]
        public void FieldOutOfBounds(string field, string value, string message)
        {
            var data = new PileSectionPropertiesData();
            Assert.Equal(message, Field.Check(data, field, value));
            Assert.False(data.Valid);
        }

        [Fact]
        public void AcceptedValueIsValid()
        {
            // CrackedIzFactor is left at its default, and Valid is still expected to be true once
            // CrackedAFactor is accepted.
            var data = new PileSectionPropertiesData { CrackedIyFactor = "1", CrackedJxFactor = "1" };
            Field.Check(data, "CrackedAFactor", "abc");
            Assert.Null(Field.Check(data, "CrackedAFactor", "2"));
            Assert.True(data.Valid);
        }

        [Theory]
        [InlineData("CrackedAFactor", "CrackedA")]
        [InlineData("CrackedIyFactor", "CrackedIy")]
        [InlineData("CrackedIzFactor", "CrackedIz")]
        [InlineData("CrackedJxFactor", "CrackedJx")]
        public void CrackedValueIsFactorTimesSectionValue(string factor, string cracked)
        {
            // With every section value set to 2 and a factor of 3, the derived value must read
            // "6", which is 3 × 2.
            var data = new PileSectionPropertiesData { A = 2, Iy = 2, Iz = 2, Jx = 2 };
            Field.Check(data, factor, "3");
            // Reflection looks up the derived property by name, so one theory covers all four
            // factor/value pairs. GetValue returns an object, which is compared with the string
            // "6".
            Assert.Equal("6", typeof(PileSectionPropertiesData).GetProperty(cracked).GetValue(data));
        }

        [Theory]
        [InlineData("0")]
        [InlineData("abc")]
        public void CrackedValueIsBlankForABadFactor(string value)
        {
            // A factor of 3 would give CrackedA = "6". Setting the factor to zero or to text must
            // blank CrackedA instead of keeping the old product.
            var data = new PileSectionPropertiesData { A = 2, CrackedAFactor = "3" };
            data.CrackedAFactor = value;
            Assert.Equal("", data.CrackedA);
        }
    }
}
