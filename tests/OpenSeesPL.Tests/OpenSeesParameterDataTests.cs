/*
 * Tests OpenSeesParameterData. Gamma and Tolerance must be numbers greater than zero, and the
 * read-only Beta is expected to be derived from Gamma. Field.Check is expected to return the error
 * text or null and to update Valid.
 */
using System.Globalization;
using System.Threading;
using OpenSeesPL;
using Xunit;

namespace OpenSeesPL.Tests
{
    public class OpenSeesParameterDataTests
    {
        [Theory]
        [InlineData("Gamma")]
        [InlineData("Tolerance")]
        public void FieldMustBeANumber(string field)
        {
            var data = new OpenSeesParameterData();
            Assert.Equal("Please enter a number.", Field.Check(data, field, "abc"));
            Assert.False(data.Valid);
        }

        [Theory]
        [InlineData("Gamma", "Gamma must be greater than zero.")]
        [InlineData("Tolerance", "Convergance Tolerance must be greater than zero.")]
        public void FieldMustBePositive(string field, string message)
        {
            var data = new OpenSeesParameterData();
            Assert.Equal(message, Field.Check(data, field, "0"));
            Assert.False(data.Valid);
        }

        [Fact]
        public void AcceptedValueIsValid()
        {
            // A good Gamma means only Tolerance decides Valid. The zero puts Tolerance into an
            // error that the later "2" must clear.
            var data = new OpenSeesParameterData { Gamma = "1" };
            Field.Check(data, "Tolerance", "0");
            Assert.Null(Field.Check(data, "Tolerance", "2"));
            Assert.True(data.Valid);
        }

        [Fact]
        public void BetaFollowsGamma()
        {
            // Fixes the culture so that "1.5" parses with a dot and Beta formats as "1" on any
            // machine.
            Thread.CurrentThread.CurrentCulture = CultureInfo.InvariantCulture;
            var data = new OpenSeesParameterData { Gamma = "1.5" };
            Assert.Equal("1", data.Beta);
        }

        [Theory]
        [InlineData("0")]
        [InlineData("abc")]
        public void BetaIsBlankForABadGamma(string gamma)
        {
            // Starting from a good Gamma shows that Beta is blanked, not left stale, once Gamma
            // becomes zero or text.
            var data = new OpenSeesParameterData { Gamma = "2" };
            data.Gamma = gamma;
            Assert.Equal("", data.Beta);
        }
    }
}
