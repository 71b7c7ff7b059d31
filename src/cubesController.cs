/*
 * Builds a grid of cube instances under this object and keeps them in cubes. On a repeating timer
 * it sends bump to alternating halves of the grid, and its public methods forward colour,
 * rotation, sprite and alpha changes to every built cube.
 */
using UnityEngine;

public class cubesController : MonoBehaviour {

	public GameObject cube;
	public GameObject triangle;
	public int xMax, yMax;
	public float xOffset, yOffset;
	public float spaciness;

	private bool isEven;
	private Transform myTransform;
	private int arrayIterator;
	public GameObject[] cubes; //holds instantiated cubes
	public lightColouTween colorTween;

	private int bumpOffset;
	public float bps;

	void Pulse()
	{
		BumpUneven();
	}

	void Start () 
	{
		// Capacity is fixed at 256 slots, so xMax*yMax has to stay within it.
		System.Array.Resize(ref cubes, 256);
		myTransform = transform;
		Create();
		// The first pulse comes after bps seconds, then one every bps seconds.
		InvokeRepeating("Pulse", bps, bps);

	}

	void Create()
	{
		for (int i = 0; i < xMax; i++) 
		{
					for (int j = 0; j < yMax; j++)
					{
						GameObject instantiatedCube = (GameObject)Instantiate(cube, Vector3.zero, Quaternion.identity);
						// The array is filled column by column, so cube (i, j) lands at index
						// i*yMax + j.
						cubes[arrayIterator] = instantiatedCube;
						arrayIterator++;
						instantiatedCube.transform.parent = myTransform;
						instantiatedCube.transform.localScale = new Vector3(1f, 1f, 1f);
						instantiatedCube.transform.localPosition = new Vector3(i * spaciness + xOffset, j * spaciness + yOffset, 0);
				
					}
		}
	}

	public void Colour()
	{

		for(int i = 0; i < arrayIterator; i++)
		{
			cubes[i].GetComponent<lightColouTween>().enabled = true;
			cubes[i].SendMessage("StartFlow");
		}
	}			

	public void UnColour()
	{
		for(int i = 0; i < arrayIterator; i++)
		{
			cubes[i].GetComponent<lightColouTween>().Stop();

		}
	}
	
	void BumpUneven()
	{


		for(int i = 0; i < arrayIterator; i++)
		{
			// Addition binds first, so this tests i % 2 == bumpOffset: even indices bump on one
			// pulse, odd ones on the next.
			if((i % 2) == 0 + bumpOffset)
			{
				cubes[i].SendMessage("bump");
			}
		}

		if(bumpOffset == 0)
		{
			bumpOffset = 1;
		}
		else
		{
			bumpOffset = 0;
		}
	}

	public void Rot()
	{

		for(int i = 0; i < arrayIterator; i ++)
		{
			// Uses the parity that the next pulse will bump.
			if((i % 2) == 0 + bumpOffset)
			{
				cubes[i].GetComponent<rotationCont>().enabled = true;
			}
		}
	}


	public void Triangulate()
	{
		for(int i = 0; i < arrayIterator; i ++)
		{
			cubes[i].GetComponent<UISprite>().width = 48;
			cubes[i].GetComponent<UISprite>().height = 48;
			cubes[i].GetComponent<UISprite>().spriteName = "triangle2";
		}
	}

	public void TweakAlpha(float num)
	{
		for(int i = 0; i < arrayIterator; i ++)
		{
			cubes[i].SendMessage("TweakAlpha", num);
		}
	}
}
