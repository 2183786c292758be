/*
 * Loads the committed example material asset through an XNA ContentManager and checks that every
 * value comes back. The manager's root is a ModelDataContent folder beside the test binaries, so
 * the built asset must be copied there as "material". The assertions cover the materials in list
 * order, the overall box, the per-mesh boxes and the mesh count.
 */
using System;
using System.IO;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using ModelData;
using Xunit;

namespace PerfectShot.Tests
{
    public class ModelDataTests
    {
        /// <summary>
        /// The committed example asset (001_ModelData/example/ContentSource/material.xml) reads back
        /// whole, including the private-setter [ContentSerializer] properties and the struct fields.
        /// </summary>
        [Fact]
        public void TheExampleMaterialDataReadsBackEveryValue()
        {
            // The content root is resolved from AppContext.BaseDirectory rather than the working
            // directory, so the test finds the asset however the runner is started.
            var content = new ContentManager(new GameServiceContainer(),
                Path.Combine(AppContext.BaseDirectory, "ModelDataContent"));
            MaterialData data = content.Load<MaterialData>("material");

            Assert.Equal(2, data.ListaMateriales.Count);
            // The two materials are compared by position, so the asset's list order is part of
            // what is checked.
            Materiales madera = data.ListaMateriales[0], metal = data.ListaMateriales[1];
            Assert.Equal(("Madera", "Textures/madera_d", "Textures/madera_n", 1),
                (madera.MaterialNombre, madera.Difusse, madera.NormalMap, madera.ContMesh));
            Assert.Equal(("Metal", "Textures/metal_d", "Textures/metal_n", 2),
                (metal.MaterialNombre, metal.Difusse, metal.NormalMap, metal.ContMesh));
            Assert.Equal(new BoundingBox(new Vector3(-1, 0, -2), new Vector3(3, 4, 5)), data.BoudingBox);
            // The mesh boxes are compared in order. Their union matches the overall box: the
            // smallest minimums (-1, 0, -2) and the largest maximums (3, 4, 5).
            Assert.Equal(new[]
            {
                new BoundingBox(new Vector3(-1, 0, -2), new Vector3(1, 2, 0)),
                new BoundingBox(new Vector3(0.5f, 1, 0), new Vector3(3, 4, 5)),
            }, data.BoundingBoxMesh);
            // The count equals the two mesh boxes above.
            Assert.Equal(2, data.ContMesh);
        }
    }
}
