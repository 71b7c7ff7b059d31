/*
 * Defines a component whose Start and Update are empty, so it does nothing at run time.
 */
using UnityEngine;

public class InvokeDataChanged : MonoBehaviour {
		void Start ()
		{
	
		}
		
		void Update ()
		{
	
		}
	}
