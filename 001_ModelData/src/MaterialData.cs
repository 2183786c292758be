/*
 * Bundles material-level data for a model: a list of Materiales entries, one bounding box, an
 * integer count and a list of further bounding boxes. The values are set together through the
 * four-argument constructor, and the data is read only through the getters.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;

namespace ModelData
{
    public class MaterialData
    {
        private List<Materiales> listaMateriales;

        private BoundingBox boundingBox;

        private int contMesh;

        private List<BoundingBox> boundingBoxMesh;

        /// <summary>
        /// ContentSerializerAttribute lets the XNA content serializer write and read these
        /// properties even though their setters are private.
        /// </summary>
        [ContentSerializerAttribute]
        public List<Materiales> ListaMateriales { get { return listaMateriales;} private set { listaMateriales = value; } } 

        [ContentSerializerAttribute]
        public BoundingBox BoudingBox { get { return boundingBox; } private set { boundingBox = value; } }

        [ContentSerializerAttribute]
        public int ContMesh { get { return contMesh; } private set { contMesh = value; } }

        [ContentSerializerAttribute]
        public List<BoundingBox> BoundingBoxMesh { get { return boundingBoxMesh; } private set { boundingBoxMesh = value; } }

        /// <summary>
        /// Stores the given list references as they are, without copying.
        /// </summary>
        public MaterialData(List<Materiales> _listaMateriales, BoundingBox box, int contMesh, List<BoundingBox> _boxMesh)
        {
            ListaMateriales = _listaMateriales;
            BoudingBox = box;
            ContMesh = contMesh;
            BoundingBoxMesh = _boxMesh;
        }

        public MaterialData() { }
    } 
}
