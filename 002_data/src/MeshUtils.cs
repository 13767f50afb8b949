using UnityEngine;

public static class MeshUtils
{
    /// <summary>
    /// A flat ring around the origin in the XY plane, from innerRadius to outerRadius, made of one
    /// quad (two triangles) per degreeStep degrees; 5 degrees give 72 quads. Each step has an inner
    /// and an outer vertex, so there are 2 vertices and 6 triangle indices per step, and the last
    /// quad closes onto the first vertices. Triangles wind clockwise seen from -Z, the side a
    /// default camera looks from.
    /// </summary>
    public static Mesh CreateRingMesh(float innerRadius, float outerRadius, float degreeStep)
    {
        int steps = Mathf.Max(3, Mathf.CeilToInt(360f / degreeStep));
        float radiansPerStep = 2f * Mathf.PI / steps;

        Vector3[] vertices = new Vector3[steps * 2];
        int[] triangles = new int[steps * 6];

        for (int i = 0; i < steps; i++)
        {
            float angle = i * radiansPerStep;
            float cos = Mathf.Cos(angle);
            float sin = Mathf.Sin(angle);
            vertices[i * 2] = new Vector3(cos * innerRadius, sin * innerRadius, 0f);
            vertices[i * 2 + 1] = new Vector3(cos * outerRadius, sin * outerRadius, 0f);

            int inner0 = i * 2;
            int outer0 = i * 2 + 1;
            int inner1 = ((i + 1) % steps) * 2;
            int outer1 = inner1 + 1;

            triangles[i * 6] = inner0;
            triangles[i * 6 + 1] = outer1;
            triangles[i * 6 + 2] = outer0;
            triangles[i * 6 + 3] = inner0;
            triangles[i * 6 + 4] = inner1;
            triangles[i * 6 + 5] = outer1;
        }

        Mesh mesh = new Mesh();
        mesh.name = "Ring " + innerRadius + ".." + outerRadius;
        mesh.vertices = vertices;
        mesh.triangles = triangles;
        return mesh;
    }
}
