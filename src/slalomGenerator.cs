/*
 * Spawns a column of cubes that alternates sides at x = ±1.42 as it climbs in y, then places an
 * end marker above them; which side comes first is random.
 */
using UnityEngine;
using System.Collections;

public class slalomGenerator : MonoBehaviour {
	
	public GameObject cube;
	public GameObject eventEndPrefab;
	public float spacing;
	public int segments;
	
	public int leftOrRight;

	GameObject temp;
	// Use this for initialization
	void Start () {
		
		// Range(0,100) yields 0 to 99, so each side gets 50 of the 100 values.
		if (Random.Range(0,100)<50)
		{
			leftOrRight = -1;
		}
		else
		{
			leftOrRight = 1;	
		}
		StartCoroutine("Generate");
	}


	IEnumerator Generate()
	{	
		Vector3 pos;
		for (int x = 0; x < segments; x++)
		{
			// Even segments sit on leftOrRight's side and odd ones on the other; with spacing 2,
			// segment 3 is at y 14.
			if ((x % 2) == 1 )
			{
				pos = new Vector3(-1.42f*leftOrRight, 8+ (x)*spacing, 10.0f);
			}
			else
			{
				pos = new Vector3(1.42f*leftOrRight, 8+(x)*spacing, 10.0f);
			}
			
			temp = Instantiate(cube, pos , Quaternion.identity) as GameObject;
			temp.transform.parent = transform;
		}
		temp = Instantiate(eventEndPrefab, new Vector3(0, 8+ (segments)*spacing, 10.0f) , Quaternion.identity) as GameObject;
			temp.transform.parent = transform;
		// With no yield statement the whole body runs as soon as it is called, and the method just
		// returns null.
		return null;
	}
}
