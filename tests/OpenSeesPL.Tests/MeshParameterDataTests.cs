/*
 * Checks MeshParameterData's eight numeric text fields, and how its EnableApply combines edits to
 * those fields with five collections of SoilMeshingData rows. AllGood builds an instance in which
 * every field is accepted and every collection is empty, so each test starts from a known valid
 * state and changes one thing. Valid needs every field to be good. Apply turns on after an edit
 * made with a listener attached, or when a row marked EnableApply is added to any of the
 * collections.
 */
using System.Collections.ObjectModel;
using OpenSeesPL;
using Xunit;

namespace OpenSeesPL.Tests
{
    public class MeshParameterDataTests
    {
        [Theory]
        [InlineData("NumOfBeamElementsAboveSurface")]
        [InlineData("NumOfBeamElementsForPier")]
        [InlineData("NumMeshLayersX")]
        [InlineData("NumMeshLayersY")]
        [InlineData("RatioX")]
        [InlineData("RatioY")]
        [InlineData("ModelLength")]
        [InlineData("ModelWidth")]
        public void FieldMustBeANumber(string field)
        {
            var data = new MeshParameterData();
            Assert.Equal("Please enter a number.", Field.Check(data, field, "abc"));
            Assert.False(data.Valid);
        }

        /// <summary>
        /// Mesh layer counts start at 2 and beam element counts at 1, so the first rejected values
        /// are 1 and 0; the ratios and the model sizes must be above zero.
        /// </summary>
        [Theory]
        [InlineData("NumOfBeamElementsAboveSurface", "0", "Number of Beam Elements for Pile Segment above Ground Surface cannot be less than 1.")]
        [InlineData("NumOfBeamElementsForPier", "0", "Number of Beam Elements for Pier cannot be less than 1.")]
        [InlineData("NumMeshLayersX", "1", "Number of Mesh Layers between Piles in the Longitudinal Direction cannot be less than 2.")]
        [InlineData("NumMeshLayersY", "1", "Number of Mesh Layers between Piles in the Transverse Direction cannot be less than 2.")]
        [InlineData("RatioX", "0", "Element Size Ratio in the Longitudinal Direction must be greater than zero.")]
        [InlineData("RatioY", "0", "Element Size Ratio in the Transverse Direction must be greater than zero.")]
        [InlineData("ModelLength", "0", "Model Length (in the Longitudinal Direction) must be greater than zero.")]
        [InlineData("ModelWidth", "0", "Model Width (in the Transverse Direction) must be greater than zero.")]
        public void FieldOutOfBounds(string field, string value, string message)
        {
            var data = new MeshParameterData();
            Assert.Equal(message, Field.Check(data, field, value));
            Assert.False(data.Valid);
        }

        [Fact]
        public void AcceptedValueIsValidWhenAllFieldsAre()
        {
            var data = AllGood();
            Field.Check(data, "ModelLength", "abc");
            Assert.Null(Field.Check(data, "ModelLength", "10"));
            Assert.True(data.Valid);
        }

        /// <summary>
        /// Starting from AllGood, one field is made bad, either out of range or, in the last row,
        /// not a number; Valid must then be false.
        /// </summary>
        [Theory]
        [InlineData("NumOfBeamElementsAboveSurface", "0")]
        [InlineData("NumOfBeamElementsForPier", "0")]
        [InlineData("NumMeshLayersX", "1")]
        [InlineData("NumMeshLayersY", "1")]
        [InlineData("RatioX", "0")]
        [InlineData("RatioY", "0")]
        [InlineData("ModelLength", "0")]
        [InlineData("ModelWidth", "0")]
        [InlineData("ModelWidth", "abc")]
        public void ValidNeedsAllFieldsGood(string field, string value)
        {
            var data = AllGood();
            Field.Check(data, field, value);
            // This picks ModelWidth when the bad field is ModelLength and ModelLength otherwise,
            // so the probed field is never the one made bad and still has no error.
            Assert.Null(data[field == "ModelLength" ? "ModelWidth" : "ModelLength"]);
            Assert.False(data.Valid);
        }

        [Fact]
        public void EditingAFieldEnablesApply()
        {
            // Field.Bound attaches a listener before ModelLength changes from 10 to 20, and the
            // test expects EnableApply to become true.
            var data = Field.Bound(AllGood());
            data.ModelLength = "20";
            Assert.True(data.EnableApply);
        }

        [Fact]
        public void ApplyStaysOffWithoutEdits()
        {
            // The same starting values with no later edit leave EnableApply false, so Apply comes
            // only from edits and not from the values being valid.
            Assert.False(AllGood().EnableApply);
        }

        [Theory]
        [InlineData("dataSourceHoriMeshSinglePile")]
        [InlineData("dataSourceHoriMeshGroupLong")]
        [InlineData("dataSourceHoriMeshGroupTran")]
        [InlineData("dataSourceVertMesh")]
        [InlineData("dataSourceOutermostZone")]
        public void AnEditedMeshRowEnablesApply(string rows)
        {
            // Each collection is reached by its property name through reflection; adding a row
            // already marked EnableApply to any one of the five must turn on the parent's
            // EnableApply, even though the row is added after the instance is built.
            var data = AllGood();
            var row = new SoilMeshingData { EnableApply = true };
            ((ObservableCollection<SoilMeshingData>)typeof(MeshParameterData).GetProperty(rows).GetValue(data)).Add(row);
            Assert.True(data.EnableApply);
        }

        // Set without a bound window, so Apply is still off.
        private static MeshParameterData AllGood()
        {
            // The counts sit at their lowest accepted values, 1 beam element and 2 mesh layers,
            // and each collection is a new empty instance, so EnableApply starts off.
            return new MeshParameterData
            {
                NumOfBeamElementsAboveSurface = "1", NumOfBeamElementsForPier = "1",
                NumMeshLayersX = "2", NumMeshLayersY = "2", RatioX = "1", RatioY = "1",
                ModelLength = "10", ModelWidth = "10",
                dataSourceHoriMeshSinglePile = new ObservableCollection<SoilMeshingData>(),
                dataSourceHoriMeshGroupLong = new ObservableCollection<SoilMeshingData>(),
                dataSourceHoriMeshGroupTran = new ObservableCollection<SoilMeshingData>(),
                dataSourceVertMesh = new ObservableCollection<SoilMeshingData>(),
                dataSourceOutermostZone = new ObservableCollection<SoilMeshingData>()
            };
        }
    }
}
