/*
 * Value record for one material entry: three strings and a count.
 */
using Microsoft.Xna.Framework.Content;

namespace ModelData
{
    public struct Materiales
    {
        public string MaterialNombre;

        public string Difusse;

        public string NormalMap;

        public int ContMesh;
    }
}
