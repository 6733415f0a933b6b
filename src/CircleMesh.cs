/*
 * Draws a ring segment that grows around the z axis at 90 degrees per second and starts over every
 * 4 seconds. Start adds a MeshFilter and a MeshRenderer with the assigned material and creates one
 * Mesh, which Update rebuilds every frame from new vertex, colour, UV and index arrays. A GUI
 * button switches Time.timeScale between 1 and 0, and while it is 0 the growth stops because
 * Time.deltaTime is 0.
 */
using UnityEngine;

public class CircleMesh : MonoBehaviour {

    private static int SLICE_ANGLE = 5;

    public Material mat;


    MeshFilter _circleMeshFilter;

     MeshRenderer _circleMeshRenderer;

    Mesh _circleMesh;

    Vector3[] _circleVertices;

    Vector2[] _circleUV;

    Color[] _circleColor;

    int[] _circleIndex;

    float _angle = 0f;

    void Start () {
        _circleMeshFilter = (MeshFilter)gameObject.AddComponent(typeof(MeshFilter));
        _circleMeshRenderer = (MeshRenderer)gameObject.AddComponent(typeof(MeshRenderer));
        gameObject.GetComponent<Renderer>().material = mat;
        _circleMesh = new Mesh();
    
    }
	
	// Update is called once per frame
	void Update () {

        _angle = _angle + Time.deltaTime * 90f;
        _angle = _angle % 360;
        // There is one vertex pair per 5 degrees plus one at 0 degrees. At 47.3 degrees this gives
        // 47 / 5 + 1 = 10 pairs, 20 vertices and 9 quads (54 indices); at most there are 72 pairs,
        // ending at 355 degrees.
        int pairCount = (int)_angle;
        pairCount = pairCount / SLICE_ANGLE;
        pairCount++;

        _circleVertices = new Vector3[pairCount * 2];
        _circleUV = new Vector2[pairCount * 2];
        _circleColor = new Color[pairCount * 2];
        _circleIndex = new int[(pairCount - 1) * 2 * 3];

        for (int i = 0; i < pairCount; i++)
        {
            float angle = i * (float)SLICE_ANGLE * Mathf.Deg2Rad;
            float startx = 5 * Mathf.Cos(angle);
            float endx = 6 * Mathf.Cos(angle);
            float starty = 5 * Mathf.Sin(angle);
            float endy = 6 * Mathf.Sin(angle);

            // Even indices lie on the outer radius 6 and odd ones on the inner radius 5. u runs
            // from 1 at the start of the arc to 0 at its end, and v is 1 on the outside and 0 on
            // the inside.
            _circleVertices[i * 2] = new Vector3(endx, endy, 0);
            _circleVertices[i * 2 + 1] = new Vector3(startx, starty, 0);


            _circleColor[i * 2] = Color.white;
            _circleColor[i * 2 + 1] = Color.white;



            float fac = 1f / (float)(pairCount - 1);
            _circleUV[i * 2] = new Vector2(1 - i * fac ,1f);
            _circleUV[i * 2 + 1] = new Vector2(1 - i * fac, 0);


        }

        for (int i = 0; i < pairCount - 1; i++)
        {
            // Quad i joins pair i to pair i+1 with the triangles (2i, 2i+1, 2i+2) and (2i+2, 2i+1,
            // 2i+3).
            _circleIndex[6 * i + 0] = i * 2 + 0;
            _circleIndex[6 * i + 1] = i * 2 + 1;
            _circleIndex[6 * i + 2] = i * 2 + 2;
            _circleIndex[6 * i + 3] = i * 2 + 2;
            _circleIndex[6 * i + 4] = i * 2 + 1;
            _circleIndex[6 * i + 5] = i * 2 + 3;

        }

        // Clearing first stops the previous frame's longer index list from pointing past the new,
        // shorter vertex array after the angle wraps.
        _circleMesh.Clear();
        _circleMesh.vertices = _circleVertices;
        _circleMesh.colors = _circleColor;
        _circleMesh.uv = _circleUV;

        _circleMesh.triangles = _circleIndex;
        _circleMeshFilter.mesh = _circleMesh;




	}

    void OnGUI()
    {
        if (GUI.Button(new Rect(100, 100, 100, 100), "Test"))
        {
            pauseTime();
        }

    }

    private void pauseTime()
    {
        // Only a scale near 1 or near 0 is switched; any other value is left as it is.
        if (Time.timeScale <= 1.001f && Time.timeScale > 0.999f)
        {
            Time.timeScale = 0;
            return;
        }
        if (Time.timeScale < 0.001f && Time.timeScale > -0.001f)
        {
            Time.timeScale = 1;
            return;
        }
    }

    void OnApplicationFocus(bool focus)
    {
        Debug.LogWarning("&YYYYYY   " + focus);
    }
}
