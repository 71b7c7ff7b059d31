/*
 * Spawns a column of traitorCube copies at random x plus one end marker, all parented to this
 * object so they move with it.
 */
using UnityEngine;
using System.Collections;

public class TraitorGeneratorParent : MonoBehaviour {

	public GameObject traitorCube;
	public GameObject eventEndPrefab;
	public float spacing;
	public int segments;
	public float x_limit;
	public float y_start = 8;

	public bool isCircus;
	public bool isInversion;

	private GameObject temp;

	// Use this for initialization
	void Start () 
	{
		StartCoroutine ("Generate");
	}
	
	IEnumerator Generate () 
	{
		for(int i = 0; i < segments; i++)
		{
			// Row i sits at y_start + i*spacing with z 10: with y_start 8, spacing 2 and segments
			// 5 the rows are at 8, 10, 12, 14 and 16.
			Vector3 current = new Vector3(Random.Range(-x_limit, x_limit), y_start + (i * spacing), 10);
			if(!isCircus)
			{
				temp = Instantiate (traitorCube, current, Quaternion.identity) as GameObject;
			}
			else
			{
				// Circus mode rerolls x until it lies at least 0.25 from the centre, so x_limit
				// has to exceed 0.25.
				while(current.x < 0.25 && current.x > -0.25)
				{
					current = new Vector3(Random.Range(-x_limit, x_limit), y_start + (i * spacing), 10);
				}
				temp = Instantiate (traitorCube, current, Quaternion.Euler(90, 0, 0)) as GameObject;
			}
			temp.transform.parent = this.transform;
		}
		
		if(!isInversion)
		{
			// The marker goes one spacing past the last row, 18 in the example above; inversion
			// puts it at y_start instead.
			temp = Instantiate (eventEndPrefab, new Vector3(0, y_start + (segments) * spacing, 10), Quaternion.identity) as GameObject;
		}
		else
		{
			temp = Instantiate (eventEndPrefab, new Vector3(0, y_start, 10), Quaternion.identity) as GameObject;
		}
		temp.transform.parent = this.transform;
		return null;
	}
}
