/*
 * Plain record of one soil meshing row: layer number, length, layer count and ratio as text, plus
 * a uniform flag, without validation.
 */
namespace OpenSeesPL {
    public class MeshingData {

        public string layerNo {
            get;
            set;
        }

        public string length {
            get;
            set;
        }

        public string numMeshLayers {
            get;
            set;
        }

        public bool uniformMeshing {
            get;
            set;
        }

        public string ratio {
            get;
            set;
        }
    }
}
