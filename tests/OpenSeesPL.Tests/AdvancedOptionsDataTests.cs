/*
 * Checks AdvancedOptionsData's validation of each field through IDataErrorInfo. Field.Check sets a
 * property by name and returns the indexer's error text, and the tests compare that text and the
 * form-wide Valid flag. The cases are text that is not a number, a value just past a bound,
 * recovery after a bad entry, and Apply turning on after an edit. The last test shows that one
 * field left bad keeps Valid false even after another field is accepted.
 */
using OpenSeesPL;
using Xunit;

namespace OpenSeesPL.Tests
{
    public class AdvancedOptionsDataTests
    {
        /// <summary>
        /// Each property is set to abc, which cannot parse as a number, so the shared message is
        /// expected rather than the field's own bound message.
        /// </summary>
        [Theory]
        [InlineData("RigidLinkStiffness")]
        [InlineData("PileRadiusExpansion")]
        [InlineData("DampingRatio")]
        [InlineData("K0")]
        [InlineData("YoungsModulus")]
        [InlineData("HorizontalPermeability")]
        [InlineData("VerticalPermeability")]
        [InlineData("GroundSurfaceInclinationAngle")]
        [InlineData("ModelInclinationAngle")]
        public void FieldMustBeANumber(string field)
        {
            var data = new AdvancedOptionsData();
            Assert.Equal("Please enter a number.", Field.Check(data, field, "abc"));
            Assert.False(data.Valid);
        }

        /// <summary>
        /// Each value sits just past its bound: 0 where the message says greater than zero, -1
        /// where it says not less than zero, and exactly 90 or -90 for the angles, which shows the
        /// angle range excludes its end points.
        /// </summary>
        [Theory]
        [InlineData("RigidLinkStiffness", "0", "Rigid Link Factor must be greater than zero.")]
        [InlineData("PileRadiusExpansion", "-1", "Pile Radius Expansion cannot be less than zero.")]
        [InlineData("DampingRatio", "0", "Damping Ratio must be greater than zero.")]
        [InlineData("K0", "0", "Initial Lateral/Vertical Confinement Ratio must be greater than zero.")]
        [InlineData("YoungsModulus", "0", "Youngs Modulus must be greater than zero.")]
        [InlineData("HorizontalPermeability", "0", "Horizontal Permeability must be greater than zero.")]
        [InlineData("VerticalPermeability", "0", "Vertical Permeability must be greater than zero.")]
        [InlineData("GroundSurfaceInclinationAngle", "90", "Ground Surface Inclination Angle must be within 90 degrees.")]
        [InlineData("ModelInclinationAngle", "-90", "Model Inclination Angle must be within 90 degrees.")]
        public void FieldOutOfBounds(string field, string value, string message)
        {
            var data = new AdvancedOptionsData();
            Assert.Equal(message, Field.Check(data, field, value));
            Assert.False(data.Valid);
        }

        /// <summary>
        /// Setting abc first puts the form in error; the accepted 2 must then return null and turn
        /// Valid back to true, so Valid follows later checks instead of keeping the first failure.
        /// </summary>
        [Fact]
        public void AcceptedValueIsValid()
        {
            var data = new AdvancedOptionsData();
            Field.Check(data, "RigidLinkStiffness", "abc");
            Assert.Null(Field.Check(data, "RigidLinkStiffness", "2"));
            Assert.True(data.Valid);
        }

        /// <summary>
        /// Field.Bound attaches a listener before RigidLinkStiffness is assigned, and the test
        /// expects EnableApply to be true after that single edit.
        /// </summary>
        [Fact]
        public void EditingAFieldEnablesApply()
        {
            var data = Field.Bound(new AdvancedOptionsData());
            data.RigidLinkStiffness = "1";
            Assert.True(data.EnableApply);
        }

        /// <summary>
        /// DampingRatio is left at 0, which is an error; K0 then gets an accepted value and returns
        /// null, but Valid must stay false, so Valid reflects every field and not only the last one
        /// checked.
        /// </summary>
        [Fact]
        public void FieldLeftInvalidKeepsTheFormInvalid()
        {
            var data = new AdvancedOptionsData();
            Field.Check(data, "DampingRatio", "0");
            Assert.Null(Field.Check(data, "K0", "1"));
            Assert.False(data.Valid);
        }
    }
}
