/*
 * Builds a flat grid mesh on demand. Ticking Generate in the inspector creates a Poly of Quality ×
 * Quality faces, each a square of side Dimentions in the XZ plane, and copies its vertices,
 * triangles and normals into the object's mesh; Delete empties the Poly's lists. A Poly collects
 * per-face data in order: each Face adds only the corners that earlier faces haven't already
 * added, plus six triangle indices into that shared vertex list. Face positions come from row and
 * column counters that Poly advances after every face.
 */
using UnityEngine;
using System.Collections.Generic;

public class ProceduralPuddle : MonoBehaviour
{
    int VertexCount, TrisCount;
    Mesh mesh;
    MeshFilter filter;
    MeshRenderer Render;
    [Space(10)]
    public bool Generate;
    public bool Delete;
    public Poly MyMesh;
    [Range(1, 10)]
    public int Quality = 1;
    [Range(1, 10)]
    public float Dimentions = 10f;
    [Space(5)]
    [Range(0.1f, 10)]
    public float FaceDimention = 1;
    [Range(0.1f, 10)]
    public float UvDimention = 1;
    private int[] TrisBase = new int[] { 0, 2, 1, 2, 3, 1 };

	// Use this for initialization
	void Start ()
    {
        filter = gameObject.AddComponent<MeshFilter>();
        Render = gameObject.AddComponent<MeshRenderer>();
        mesh = filter.mesh;
        filter.mesh = mesh;
    }
	
	// Update is called once per frame
	void Update ()
    {
		// The inspector toggles act once and reset themselves, so each tick triggers one rebuild
		// or one clear.
		if(Generate)
        {
            GenerateMesh();
            Generate = false;
        }
        if (Delete)
        {
            MyMesh.Reset();
            Delete = false;
        }

    }
    void GenerateMesh()
    {
        MyMesh = new Poly(Dimentions, Quality);
        // Face 0 comes from the Poly constructor, so this loop adds faces 1 to Quality² − 1; with
        // Quality 3 that is eight more, nine in all.
        for (int i = 1; i < Mathf.Pow(Quality, 2); i++)
        {
            MyMesh.AddFace(i, Dimentions);
        }
        mesh.Clear();
        mesh.vertices = MyMesh.GetVertex();
        mesh.triangles = MyMesh.GetTris();
        mesh.normals = MyMesh.GetNormals();
    }

    private void OnDrawGizmos()
    {
        if((MyMesh.Vertex!= null))
        {
            for(int i = 0; i < MyMesh.Vertex.ToArray().Length; i++)
            {
                // The spheres are offset by the object's position only, ignoring its rotation and
                // scale.
                Gizmos.DrawWireSphere(transform.position + MyMesh.Vertex[i], 0.3f);
            }
        }
    }
}

[System.Serializable]
public class Poly
{
    public List<Face> Faces = new List<Face>();
    public List<Vector3> Vertex = new List<Vector3>();
    public List<int> Tris = new List<int>();
    protected List<Vector3> Normals = new List<Vector3>();
    protected List<Vector2> UV = new List<Vector2>();

    public int RowCounter, ColumCounter;
    public int Quality = 4;

    public Poly(float Dimention, int Quality)
    {
        // Face 0 is built before Quality is assigned, so it uses the field default of 4.
        AddFace(0, Dimention);
        this.Quality = Quality;
    }

    public Vector3[] GetVertex()
    {
        return Vertex.ToArray();
    }

   public int[] GetTris()
    {
        return Tris.ToArray();
    }

    public Vector3[] GetNormals()
    {
        return Normals.ToArray();
    }

    public Vector2[] GetUV()
    {
        return UV.ToArray();
    }

    public void AddFace(int Index, float Dim)
    {
        Face face = new Face(Index, Dim, Quality, RowCounter, ColumCounter);


        Debug.Log("The secuence is executed");

        // Columns run from 0 to Quality − 1 and then wrap to the next row. With Quality 3 the
        // faces get (row, column) (0,0), (0,1), (0,2), (1,0) and so on.
        if (ColumCounter < (Quality - 1)) { ColumCounter += 1; } else { ColumCounter = 0; RowCounter += 1; }

        Faces.Add(face);
        // Only the corners the face returns are appended, so the shared list grows by 4, 2, 2 or 1
        // per face, as the Face constructor decides.
        for (int i = 0; i < face.GetVertexs().Length; i++)
        {
            Vertex.Add(face.GetVertexs()[i]);
        }

        for(int i = 0; i < face.GetTris().Length; i++)
        {
            Tris.Add(face.GetTris()[i]);
        }

        for(int i = 0; i < face.GetNormals().Length; i++)
        {
            Normals.Add(face.GetNormals()[i]);
        }

    }

    public void Reset()
    {
        Faces.Clear();
        Vertex.Clear();
        Tris.Clear();
        Normals.Clear();
        UV.Clear();
    }
}

/// <summary>
/// Describes one grid square: its four corners, the six triangle indices it adds to the shared
/// list, and which corners it hands back to Poly.
/// </summary>
[System.Serializable]
public class Face
{
    private float Dimention;
    private int Quality;
    public int RowIndex, ColumnIndex;
    private int vertexCount;
    public int index;
    public Vector3[] vertex;
    private int[] tris;
    private Vector3[] normals;
    private Vector3[] ReturnVertex;
    private Vector3[] ReturnNormal;

    /// <summary>
    /// Face 0 returns all four corners, faces in the first row return two, faces in later rows
    /// return corners 1 and 3 in the first column and a single corner elsewhere, as does the final face.
    /// </summary>
    public Face(int Index, float Dim, float quality, int Row, int Column)
    {
        Dimention = Dim;
        Quality = (int)quality;
        RowIndex = Row;
        ColumnIndex = Column;
        index = Index;

        GeneratePoly();

        if (index == 0)
        {
            ReturnVertex = vertex;
            ReturnNormal = normals;
        } else if (Index < Quality)
        {
            ReturnVertex = new Vector3[2] { vertex[vertex.Length - 2], vertex[vertex.Length - 1] };
            ReturnNormal = new Vector3[2] { normals[normals.Length - 2], normals[vertex.Length - 1] };
        }else if (Index >= Quality && Index < (Mathf.Pow(Quality,2) - 1) && ColumnIndex == 0) 
        {
            ReturnVertex = new Vector3[2] { vertex[1], vertex[3] };
            ReturnNormal = new Vector3[2] { normals[1], normals[3] };
        }else
        {
            ReturnVertex = new Vector3[1] { vertex[vertex.Length - 1]};
            ReturnNormal = new Vector3[1] { normals[vertex.Length - 1] };
        }
    }

    public void GeneratePoly()
    {
        vertexCount = (int)Mathf.Pow(Quality, 2) + (Quality * 2) + 1;
        // Row sets x and column sets z. With Dimention 10, row 1 and column 2, the corners are
        // (10,0,20), (20,0,20), (10,0,30) and (20,0,30).
        vertex = new Vector3[]
        {
            new Vector3 (RowIndex * Dimention, 0, ColumnIndex * Dimention),
            new Vector3 (RowIndex * Dimention + Dimention, 0, ColumnIndex * Dimention),
            new Vector3 (RowIndex * Dimention, 0, ColumnIndex * Dimention + Dimention),
            new Vector3 (RowIndex * Dimention + Dimention, 0, ColumnIndex * Dimention + Dimention)
        };

        if (index < Quality)
        {
            // First-row faces use vertices in pairs two apart: column 1 gives 2, 4, 3, 4, 5, 3.
            tris = new int[6] { ColumnIndex * 2, ColumnIndex * 2 + 2, ColumnIndex * 2 + 1, ColumnIndex * 2 + 2, ColumnIndex * 2 + 3, ColumnIndex * 2 + 1 };
            Debug.Log("Executing block 1");
        }
        else if (index >= Quality && index < Quality * 2)
        {
            tris = new int[6] { 1 + ColumnIndex * 2, 1 + ColumnIndex * 2 + 2, 2 * Quality + 2 + ColumnIndex, 1 + ColumnIndex * 2 + 2, 2 * Quality + 3 + ColumnIndex, 2 * Quality + 2 + ColumnIndex };
            Debug.Log("Executing block 2");
        }
        else if (index >= Quality * 2)
        {
            // Later rows index a grid of Quality + 1 vertices per row from the base b = Row *
            // (Quality + 1) + Column, giving b, b+1, b+Q+1, b+1, b+Q+2, b+Q+1. For Quality 3, row
            // 2, column 1 that is 9, 10, 13, 10, 14, 13.
            tris = new int[6] { RowIndex * Quality + RowIndex + ColumnIndex, RowIndex * Quality + RowIndex + 1 + ColumnIndex, RowIndex * Quality + RowIndex + Quality + 1 + ColumnIndex, RowIndex * Quality + RowIndex + 1 + ColumnIndex, RowIndex * Quality + RowIndex + Quality + 1 + ColumnIndex + 1, RowIndex * Quality + RowIndex + Quality + 1 + ColumnIndex };
            Debug.Log("Executiong block 3");
        }

        // All four normals point along negative z.
        normals = new Vector3[] { -Vector3.forward, -Vector3.forward, -Vector3.forward, -Vector3.forward };
    }

    public Vector3[] GetVertexs()
    {
        return ReturnVertex;
    }

    public int[] GetTris()
    {
        return tris;
    }
    public Vector3[] GetNormals()
    {
        return ReturnNormal;
    }

}
