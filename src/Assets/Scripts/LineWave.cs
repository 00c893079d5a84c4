/*
 * Draws a scrolling sine-wave ribbon. Each frame a subclass calls AddPointToLine with an interval,
 * which sets how fast the wave phase advances. A new point is inserted at the local origin, older
 * points drift along x, and points that leave the camera's view are trimmed. The ribbon mesh and
 * an optional offset outline mesh are then rebuilt from the remaining points. The intervals, pts
 * and colors lists stay index-aligned with the newest entry first, and the oldest surviving point
 * can position a particle system.
 */
using UnityEngine;
using System.Collections.Generic;

public class LineWave : MonoBehaviour
{
    public float speed = 1;
    public float amplitude = 1;
    public float spacing = 10; //Affected by BPM.
    public float width = 1;
    public float materialScale = 1;
    public float saturation = 1;

    public float outWidth = 0.1f;
    public float outDepth = 0.5f;
    public Vector3 outlineDir = Vector3.forward;

    public List<float> intervals = new List<float>();
    public List<Vector3> pts = new List<Vector3>();
    public List<Color> colors = new List<Color>();

    public MeshFilter filter = null;
    public MeshFilter outlineFilter = null;

    /// <summary>
    /// Phase of the sine wave, advanced every frame by AddPointToLine.
    /// </summary>
    protected float angle;

    public bool invertNormals = false;

    public bool reverse = false;

    public float particleFudge;

    /// <summary>
    /// Zero means it is not yet initialized; after the first frame it becomes an exponential
    /// average of frame times.
    /// </summary>
    private float smoothDeltaTime = 0.0f;

    public ParticleSystem particles;

    //Add new point to array until it's too big, then shift old points back + remove the last one.
    public virtual void AddPointToLine(float nextPointInterval)
    {
        // The raw interval is kept for storage and coloring; only the converted value drives the
        // phase step.
        float givenInterval = nextPointInterval;
        nextPointInterval = UpdateForInterval(nextPointInterval);

        // Smaller intervals advance the phase faster. For example, a converted value of 0.09 at a
        // 0.016 s frame adds about 0.18 radians.
        angle += Time.deltaTime / nextPointInterval;

        // Once the angle passes 1000 it is reduced modulo 2π, which keeps the sine value while
        // limiting the float's growth.
        if (angle > 1000)
        {
            angle %= 2 * Mathf.PI;
        }

        float s = Mathf.Sin(angle) * amplitude;

        // This local value, not the speed field, sets the scroll rate: 5 world units per second
        // along x.
        float speed = 5f;

        if (reverse)
        {
            // well, it ended up the laser was already moving infront, so I reflected the time in the vector.
            speed = speed * -1f;
        }

        // Every existing point shifts by the same amount, so older points sit farther from the
        // origin.
        for (int i = 0; i < pts.Count; i++)
        {
            pts[i] = pts[i] + new Vector3(speed * Time.deltaTime, 0, 0);
        }

        Vector3 pos = new Vector3(0, s, 0);

        // All three lists receive their new entry at index 0, which keeps them aligned index by
        // index.
        intervals.Insert(0, givenInterval);
        pts.Insert(0, pos);
        // The hue is 1 minus the interval, and saturation is read now. A later scoreChange
        // therefore only affects points added after it.
        Color c = GetColor.getColorFromHSV(1f - givenInterval, saturation);
        colors.Insert(0, c);

        // The last entry is the oldest point, converted from local offset to world position before
        // the viewport test.
        Vector2 point = Camera.main.WorldToViewportPoint(this.transform.position + pts[pts.Count - 1]);
        bool shouldRegenerate = false;

        // The oldest points are removed while they lie outside viewport x 0..1. At least one point
        // is always kept, so the index reads below stay valid.
        while (pts.Count > 1 && (point.x > 1f || point.x < 0f))
        {
            pts.RemoveAt(pts.Count - 1);
            colors.RemoveAt(colors.Count - 1);
            intervals.RemoveAt(intervals.Count - 1);
            point = Camera.main.WorldToViewportPoint(this.transform.position + pts[pts.Count - 1]);
            shouldRegenerate = true;
        }

        // The particles move only on frames when something was trimmed, and they take the new
        // oldest point's position and color.
        if (shouldRegenerate)
            AdjustParticles(pts[pts.Count - 1], colors[colors.Count - 1]);

        RegenerateLine();
    }

    /// <summary>
    /// Takes current points and creates a new mesh from them.
    /// </summary>
    void RegenerateLine()
    {
        // Point i owns vertices 2i and 2i+1, placed on either side of it across the ribbon's
        // width.
        Vector3[] vertices = new Vector3[pts.Count * 2];
        Vector3[] outline = new Vector3[vertices.Length];

        for (int i = 1; i < pts.Count; i++)
        {
            Vector3 cur = pts[i];
            Vector3 prev = pts[i - 1];

            //Use forward instead for a profile view.
            Vector3 dir = (cur - prev).normalized;
            // The side direction is perpendicular to the segment in the XY plane. For example, a
            // segment heading +x gives a perp of (0,-1,0).
            Vector3 perp = Vector3.Cross(dir, Vector3.forward);

            //Start
            if (i == 1)
            {
                // The first point has no earlier segment, so it uses this segment's perpendicular
                // alone.
                vertices[0] = prev + perp * width;
                vertices[1] = prev - perp * width;

                outline[0] = prev + perp * (width + outWidth) + outlineDir * outDepth;
                outline[1] = prev - perp * (width + outWidth) + outlineDir * outDepth;
            }

            //End
            if (i == pts.Count - 1)
            {
                //Should be the same point if all points are connected.
                if (cur == pts[0])
                {
                    // When the last point coincides with the first, both ends take the average of
                    // the last and first segment perpendiculars, so the join has no seam.
                    Vector3 futureDir = (pts[1] - pts[0]).normalized;
                    Vector3 futurePerp = Vector3.Cross(futureDir, Vector3.forward);

                    Vector3 either = ((perp + futurePerp) / 2).normalized;

                    vertices[i * 2] = cur + either * width;
                    vertices[i * 2 + 1] = cur - either * width;

                    outline[i * 2] = cur + either * (width + outWidth) + outlineDir * outDepth;
                    outline[i * 2 + 1] = cur - either * (width + outWidth) + outlineDir * outDepth;

                    vertices[0] = cur + either * width;
                    vertices[1] = cur - either * width;

                    outline[0] = cur + either * (width + outWidth) + outlineDir * outDepth;
                    outline[1] = cur - either * (width + outWidth) + outlineDir * outDepth;
                    break;
                }

                // The final point has no following segment, so it uses its incoming perpendicular
                // alone.
                vertices[vertices.Length - 2] = cur + perp * width;
                vertices[vertices.Length - 1] = cur - perp * width;

                outline[vertices.Length - 2] = cur + perp * (width + outWidth) + outlineDir * outDepth;
                outline[vertices.Length - 1] = cur - perp * (width + outWidth) + outlineDir * outDepth;
                continue;
            }

            //Interpolate between two directions with perpendicular.
            Vector3 nextPoint = pts[i + 1];
            Vector3 nextDir = (nextPoint - cur).normalized;

            Vector3 nextPerp = Vector3.Cross(nextDir, Vector3.forward);

            // Inner points use the average of the incoming and outgoing perpendiculars. This keeps
            // the ribbon width roughly even across bends.
            Vector3 averagePerp = ((perp + nextPerp) / 2).normalized; //Assume both directions are unit vectors.

            vertices[i * 2] = cur + averagePerp * width;
            vertices[i * 2 + 1] = cur - averagePerp * width;

            outline[i * 2] = cur + averagePerp * (width + outWidth) + outlineDir * outDepth;
            outline[i * 2 + 1] = cur - averagePerp * (width + outWidth) + outlineDir * outDepth;
        }

        // Each segment between consecutive points is a quad made of two triangles, giving 6
        // indices per segment. A single point therefore gives an empty array.
        int[] triangles = new int[pts.Count * 6 - 6];

        for (int i = 0; i < pts.Count - 1; i++)
        {
            // For segment i the triangles are (2i+1, 2i, 2i+2) and (2i+1, 2i+2, 2i+3). For
            // example, segment 0 uses 1,0,2 and 1,2,3.
            triangles[i * 6] = i * 2 + 1;
            triangles[i * 6 + 1] = i * 2;
            triangles[i * 6 + 2] = i * 2 + 2;

            triangles[i * 6 + 3] = i * 2 + 1;
            triangles[i * 6 + 4] = i * 2 + 2;
            triangles[i * 6 + 5] = i * 2 + 3;
        }

        //Texture Coordinates.
        Vector2[] uvs = new Vector2[pts.Count * 2];
        Color[] vertexColors = new Color[pts.Count * 2];

        // U runs 0 to 1 across the ribbon, and V grows by materialScale per point starting at the
        // newest point, so the texture moves with the points.
        float texCoord = 0;

        for (int i = 0; i < pts.Count; i++)
        {
            uvs[i * 2] = new Vector2(0, texCoord);
            uvs[i * 2 + 1] = new Vector2(1, texCoord);

            vertexColors[i * 2] = colors[i];
            vertexColors[i * 2 + 1] = colors[i];

            texCoord += materialScale;
        }

        Vector3[] normals = new Vector3[vertices.Length];
        // All normals face -z, toward a camera looking along +z; invertNormals flips them.
        Vector3 normalVal = -Vector3.forward;

        if (invertNormals)
            normalVal = -normalVal;

        for (int i = 0; i < vertices.Length; i++)
            normals[i] = normalVal;

        Mesh mesh = new Mesh();
        mesh.vertices = vertices;
        mesh.triangles = triangles;
        mesh.uv = uvs;
        mesh.colors = vertexColors;
        mesh.normals = normals;

        mesh.name = "Line";

        // The outline shares triangles, UVs and normals with the line but is built on the widened,
        // depth-offset outline vertices. It has no vertex colors.
        Mesh outlineMesh = new Mesh();
        outlineMesh.vertices = outline;
        outlineMesh.triangles = triangles;
        outlineMesh.uv = uvs;
        outlineMesh.normals = normals;

        outlineMesh.name = "Outline";

        // A new Mesh is built every frame, so the previous one is destroyed before it is replaced.
        Destroy(filter.mesh);
        filter.mesh = mesh;

        if (outlineFilter)
        {
            Destroy(outlineFilter.mesh);
            outlineFilter.mesh = outlineMesh;
        }
        else
            Destroy(outlineMesh);
    }

    /// <summary>
    /// Converts an interval into the phase divisor. For example, interval 0.5, a smoothed delta of
    /// 0.016 and spacing 10 give 0.08 + 0.01 = 0.09. The added 0.01 keeps the divisor above zero
    /// when the interval is 0.
    /// </summary>
    public float UpdateForInterval(float interval)
    {
        if (smoothDeltaTime == 0)
            smoothDeltaTime = Time.deltaTime;
        else
            smoothDeltaTime = Mathf.Lerp(smoothDeltaTime, Time.deltaTime, 0.1f);

        return (interval * smoothDeltaTime * spacing) + 0.01f;
    }

    void AdjustParticles(Vector3 pos, Color col)
    {
        if (!particles)
            return;

        // Places the emitter at the point's world position, pushed particleFudge units along the
        // emitter's own forward axis.
        particles.transform.position = transform.position + pos + particles.transform.forward * particleFudge;

        if (!particles.gameObject.activeInHierarchy)
            particles.gameObject.SetActive(true);

        particles.startColor = col;
    }

    /// <summary>
    /// Affects only the colors of points added after this call.
    /// </summary>
    public void scoreChange(float saturation) {
        this.saturation = saturation;
    }
}
