/*
 * Builds a procedural tunnel mesh: walls at depth zAxis span from x = ±4 in to a gap of half-width
 * tunnelWidth, and the gap's center shifts to a new random x every 5 units in y. Start appends
 * vertices in a fixed order and CreateTriangles refers to them by index, so the two must change
 * together. The finished mesh goes to both the MeshFilter and the MeshCollider, and a tunnelEnd
 * object is placed above the last row.
 */
using UnityEngine;
using System.Collections.Generic;
public class tunnelGenerator : MonoBehaviour {
	
	public float tunnelWidth;
	public float zAxis;
	public float tunnelCenterX;
	public float tunnelCenterEndX;
	public GameObject debugMarker;
	public int complexity;
	
	public GameObject tunnelEnd;
	int iterator;
	// Use this for initialization
	void Start () {

		
		// The rows at y 0 and 5 share this center, so the tunnel begins straight.
		tunnelCenterX 		= Random.Range(-1.75f,1.75f);
		
		//Buduje pierwszy element tunelu
		CreateVert(new Vector3( -4.0f,  0 			, zAxis ));
		CreateVert(new Vector3( tunnelCenterX-tunnelWidth,  0 			, zAxis ));
		CreateVert(new Vector3( tunnelCenterX+tunnelWidth, 0  			, zAxis ));
		CreateVert(new Vector3(  4.0f, 0		, zAxis ));
		
		CreateVert(new Vector3( -4.0f,  0   		, zAxis+1.0f));		
		CreateVert(new Vector3( tunnelCenterX-tunnelWidth,  0 			, zAxis+1.0f));
		CreateVert(new Vector3( tunnelCenterX+tunnelWidth, 0 			, zAxis+1.0f));
		CreateVert(new Vector3(  4.0f, 0 		, zAxis+1.0f));
		
		CreateVert(new Vector3( -4.0f,  5 			, zAxis));
		CreateVert(new Vector3( tunnelCenterX-tunnelWidth,  5 			, zAxis));
		CreateVert(new Vector3( tunnelCenterX+tunnelWidth, 5 			, zAxis));
		CreateVert(new Vector3(  4.0f, 5		, zAxis ));
		
		// Upper rows get a second depth only at the two gap edges, so only the inner faces have
		// thickness.
		CreateVert(new Vector3( tunnelCenterX-tunnelWidth,  5 			, zAxis+1.0f));
		CreateVert(new Vector3( tunnelCenterX+tunnelWidth, 5 			, zAxis+1.0f));
		
		// Buduje element środkowy dcisku
		for (int y = 0; y < complexity; y++)
		{
			// Each pass draws a new center, giving a bend at every row; pass y builds the row at
			// 10+5y.
			tunnelCenterEndX = Random.Range(-1.75f,1.75f);	
			
			CreateVert(new Vector3( -4.0f,  10.0f+(y*5) 			, zAxis ));
			CreateVert(new Vector3( tunnelCenterEndX-tunnelWidth, 10.0f+y*5 			, zAxis ));
			CreateVert(new Vector3( tunnelCenterEndX+tunnelWidth, 10.0f+y*5 			, zAxis ));
			CreateVert(new Vector3(  4.0f, 10.0f+(y*5)	, zAxis ));
				
			CreateVert(new Vector3( tunnelCenterEndX-tunnelWidth, 10.0f+y*5 			, zAxis+1.0f));
			CreateVert(new Vector3( tunnelCenterEndX+tunnelWidth, 10.0f+y*5 			, zAxis+1.0f));
		}
		
		//Buduje drugi - szósty element
		CreateVert(new Vector3( -4.0f,  10.0f+(5*complexity) 			, zAxis ));
		CreateVert(new Vector3( tunnelCenterEndX-tunnelWidth, 10.0f+5*complexity 		, zAxis ));
		CreateVert(new Vector3( tunnelCenterEndX+tunnelWidth, 10.0f+5*complexity 		, zAxis ));
		CreateVert(new Vector3(  4.0f, 10.0f+(5*complexity)	, zAxis ));
		
		CreateVert(new Vector3( tunnelCenterEndX-tunnelWidth, 10.0f+(5*complexity) 			, zAxis+1.0f));
		CreateVert(new Vector3( tunnelCenterEndX+tunnelWidth, 10.0f+(5*complexity) 			, zAxis+1.0f));
		// The end sits 10 units above the last row: with complexity 2 the last row is at y 20 and
		// the end at y 30.
		GameObject temp = Instantiate(tunnelEnd, new Vector3(0,15.0f+5*(complexity+1),10),Quaternion.identity) as GameObject;
		temp.transform.parent = transform;
		
		CreateTriangles();
	}
	void CreateVert(Vector3 pos)
	{
		vertices.Add(pos);
	}
	/// <summary>
	/// Order matters: indices 0 to 7 are the y 0 row at both depths, and from 8 on each row has six
	/// vertices, the four at zAxis and then the two gap edges at zAxis+1.
	/// </summary>
	public List<Vector3> vertices = new List<Vector3>();
	public List<int> triangles = new List<int>();
	public List<Vector3> uvs = new List<Vector3>();
	
	void CreateTriangles()
	{
		MeshFilter mf = gameObject.GetComponent<MeshFilter>();
		mf.mesh = new Mesh();
		Mesh mesh = mf.mesh;
		mesh.vertices = vertices.ToArray();
		// These fixed faces cover y 0 to 5, and assigning a new list drops any earlier contents.
		triangles = new List<int>(new int[] 
		{ 
			4, 0, 5,
			0, 1, 5,
			2, 3, 7,
			2, 7, 6,
			1, 0, 8,
			1, 8, 9,
			3, 2, 10,
			3, 10, 11,
			5, 1, 9,
			5, 9, 12,
			2, 6, 13,
			10, 2, 13			
		});
		
		// There are complexity+2 rows of six from index 8, and each pass joins row x to row x+1;
		// with complexity 2 the last pass reaches 19+12 = 31, the last of 32 vertices.
		for (int x = 0; x<=complexity; x++)
		{
			//Lewe
			triangles.Add(9+6*x);
			triangles.Add(8+6*x);
			triangles.Add(15+6*x);
			
			
			triangles.Add(8+6*x);
			triangles.Add(14+6*x);
			triangles.Add(15+6*x);
			
			//Górne
			triangles.Add(15+6*x);
			triangles.Add(18+6*x);
			triangles.Add(9+6*x);
			
			triangles.Add(9+6*x);
			triangles.Add(18+6*x);
			triangles.Add(12+6*x);
			
			
			//Prawe
			triangles.Add(11+6*x);
			triangles.Add(10+6*x);
			triangles.Add(17+6*x);
			
			triangles.Add(10+6*x);
			triangles.Add(16+6*x);
			triangles.Add(17+6*x);
			
			//Górne
			triangles.Add(10+6*x);
			triangles.Add(19+6*x);
			triangles.Add(16+6*x);
			
			triangles.Add(13+6*x);
			triangles.Add(19+6*x);
			triangles.Add(10+6*x);
			
		}

		mesh.triangles = triangles.ToArray();		
		mesh.RecalculateNormals();
		mesh.RecalculateBounds();
		mesh.Optimize();
		// The collider gets the same mesh, so collisions follow the generated shape.
		gameObject.GetComponent<MeshCollider>().sharedMesh = mesh;
	}
}
