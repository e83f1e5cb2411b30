// Stand-in for the Unity engine: a terrain whose height data the host sets.
using System;

namespace UnityEngine
{
    public class Terrain : Component
    {
        // The terrain made last.
        public static Terrain activeTerrain { get; private set; }

        public TerrainData terrainData;

        public Terrain()
        {
            activeTerrain = this;
        }

        // The ground's height above the terrain at a world x/z, interpolated between the height samples.
        public float SampleHeight(Vector3 worldPosition)
        {
            float[,] heights = terrainData.heights;
            int rows = heights.GetLength(0), columns = heights.GetLength(1);
            float x = Math.Clamp((worldPosition.x - transform.position.x) / terrainData.size.x, 0, 1) * (columns - 1);
            float z = Math.Clamp((worldPosition.z - transform.position.z) / terrainData.size.z, 0, 1) * (rows - 1);
            int column = Math.Min((int)x, columns - 2), row = Math.Min((int)z, rows - 2);
            float near = Mathf.Lerp(heights[row, column], heights[row, column + 1], x - column);
            float far = Mathf.Lerp(heights[row + 1, column], heights[row + 1, column + 1], x - column);
            return Mathf.Lerp(near, far, z - row) * terrainData.size.y;
        }
    }

    public class TerrainData
    {
        public Vector3 size;

        // Heights from 0 to 1 of size.y, on a grid over the terrain: heights[row along z, column along x].
        public float[,] heights;
    }
}
