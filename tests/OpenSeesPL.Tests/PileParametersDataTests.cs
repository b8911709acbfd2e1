using OpenSeesPL;
using Xunit;

namespace OpenSeesPL.Tests
{
    public class PileParametersDataTests
    {
        [Fact]
        public void PileDiameterMustBePositive()
        {
            var data = new PileParametersData { PileDiameter = "0" };
            Assert.Equal("Pile Diameter must be greater than zero.", data["PileDiameter"]);
            Assert.False(data.Valid);
        }
    }
}
