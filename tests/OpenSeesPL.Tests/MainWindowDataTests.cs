/*
 * Checks MainWindowData's NumModes text, which must parse as a number of at least 1, and checks
 * that editing a bound instance sets IsModified.
 */
using OpenSeesPL;
using Xunit;

namespace OpenSeesPL.Tests
{
    public class MainWindowDataTests
    {
        [Theory]
        [InlineData("abc", "Please enter a number.")]
        [InlineData("0", "Number of Modes cannot be less than 1.")]
        public void NumModesMustBeAWholeNumberFromOne(string value, string message)
        {
            var data = new MainWindowData { NumModes = value };
            Assert.Equal(message, data["NumModes"]);
            Assert.False(data.Valid);
        }

        [Fact]
        public void AcceptedValueIsValid()
        {
            var data = new MainWindowData { NumModes = "0" };
            Assert.NotNull(data["NumModes"]);
            data.NumModes = "2";
            Assert.Null(data["NumModes"]);
            Assert.True(data.Valid);
        }

        [Fact]
        public void EditingAFieldMarksTheModelModified()
        {
            // Field.Bound attaches a listener before NumModes is assigned, and the test expects
            // IsModified to be set by that edit.
            var data = Field.Bound(new MainWindowData());
            data.NumModes = "2";
            Assert.True(data.IsModified);
        }
    }
}
