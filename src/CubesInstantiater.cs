/*
 * Fills a rows-by-cols grid with copies of cube, parented under this object, each time Create is
 * called.
 */
using UnityEngine;

public class CubesInstantiater : MonoBehaviour {
	
	public GameObject cube;
	public Vector3 offset;
	public int rows;
	public int cols;

	public float x_spacing;
	public float y_spacing;

	public void Create()
	{
		for (int i = 0; i < rows; i++)
		{
			for (int j = 0; j < cols; j++)
			{
				 // Row i steps along x and column j along y at z 10, so i=2, j=1 lands at offset
				 // plus (2*x_spacing, y_spacing, 10).
				 GameObject temp = Instantiate(cube, offset+ new Vector3(x_spacing*i, j*y_spacing, 10), Quaternion.identity) as GameObject;
				temp.transform.parent = transform;
			}
		}
	}
}
