/*
 * Checks DefMeshData's numeric properties by setting them directly and reading the indexer,
 * covering a non-negative scale factor and a current step that must lie within the step count.
 */
using OpenSeesPL;
using Xunit;

namespace OpenSeesPL.Tests
{
    public class DefMeshDataTests
    {
        [Fact]
        public void ScaleFactorCannotBeNegative()
        {
            var data = new DefMeshData { ScaleFactor = -1 };
            Assert.Equal("The Scale Factor cannot be negative.", data["ScaleFactor"]);
            Assert.False(data.Valid);
        }

        /// <summary>
        /// With MaxNumOfSteps at 10, the range is inclusive: -1 and 11 fail, while 10 is accepted
        /// in the next test.
        /// </summary>
        [Theory]
        [InlineData(-1)]
        [InlineData(11)]
        public void CurrentStepMustBeWithinTheSteps(int step)
        {
            var data = new DefMeshData { MaxNumOfSteps = 10, CurrentStep = step };
            Assert.Equal("The current step must be between 0 and 10.", data["CurrentStep"]);
            Assert.False(data.Valid);
        }

        [Fact]
        public void AcceptedValueIsValid()
        {
            var data = new DefMeshData { MaxNumOfSteps = 10, CurrentStep = 11 };
            Assert.NotNull(data["CurrentStep"]);
            data.CurrentStep = 10;
            Assert.Null(data["CurrentStep"]);
            Assert.True(data.Valid);
        }
    }
}
