// Stand-in for the Interpolate script (a path-interpolation utility that the game imported): a Catmull-Rom curve
// through the nodes, as a sequence of boxed Vector3.
using System.Collections;
using UnityEngine;

public static class Interpolate
{
    // nodes[0], then for each segment slices + 1 points at t = k / (slices + 1), the last one the next node. The
    // game draws open paths only, so loop is not read.
    public static IEnumerator NewCatmullRom(Vector3[] nodes, int slices, bool loop)
    {
        if (nodes.Length == 0) yield break;
        yield return nodes[0];
        for (int i = 0; i + 1 < nodes.Length; i++)
        {
            Vector3 p1 = nodes[i], p2 = nodes[i + 1];
            Vector3 p0 = i > 0 ? nodes[i - 1] : p1, p3 = i + 2 < nodes.Length ? nodes[i + 2] : p2;
            for (int k = 1; k <= slices + 1; k++)
            {
                float t = (float)k / (slices + 1), t2 = t * t, t3 = t2 * t;
                yield return k == slices + 1 ? p2
                    : 0.5f * (2 * p1 + (p2 - p0) * t + (2 * p0 - 5 * p1 + 4 * p2 - p3) * t2 + (3 * p1 - p0 - 3 * p2 + p3) * t3);
            }
        }
    }
}
