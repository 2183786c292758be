using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using ModelData;

namespace ModelDataExample
{
    /// <summary>
    /// Loads Content/material.xnb (built from ContentSource/material.xml) and prints it. No window and
    /// no graphics device: MaterialData's readers never ask for one.
    /// </summary>
    public static class Program
    {
        public static void Main()
        {
            var content = new ContentManager(new GameServiceContainer(),
                System.IO.Path.Combine(AppContext.BaseDirectory, "Content"));
            MaterialData data = content.Load<MaterialData>("material");

            foreach (Materiales m in data.ListaMateriales)
            {
                Console.WriteLine($"Material {m.MaterialNombre}: diffuse {m.Difusse}, "
                    + $"normal map {m.NormalMap}, meshes {m.ContMesh}");
            }
            Console.WriteLine($"BoudingBox: {data.BoudingBox}");
            for (int i = 0; i < data.BoundingBoxMesh.Count; i++)
            {
                Console.WriteLine($"Mesh {i} box: {data.BoundingBoxMesh[i]}");
            }
            Console.WriteLine($"ContMesh: {data.ContMesh}");
        }
    }
}
