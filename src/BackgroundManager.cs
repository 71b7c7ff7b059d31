/*
 * Drives an animated background made of child cubes, each with a rotationCont, together with a
 * camera, a light and particle systems. Start gathers every child of cubesParent into the cubes
 * list, then hides the group and stops the particles. Scenario(i) applies a preset: it restarts a
 * coroutine that ramps the parent's rotation speed to a random target, then sets scale, axis,
 * rotation and scale tweens across the cubes. randomizeScenario picks a preset different from the
 * current one, and setWhite and setBlack pair a background color with a light color.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class BackgroundManager : MonoBehaviour {
	public List<rotationCont> cubes;
	public Camera backgroundCamera;
	public Transform cubesParent;
	public Light backgroundLight;
	
	public Color cubesColor_1;
	public Color cubesColor_2;
	public Color backgroundColor_1;
	public Color backgroundColor_2;
	
	int currentScenario;
	
	public ParticleSystem[] particles;
	
	
	// Use this for initialization
	void Start () {
		int i = 0;
		foreach(Transform t in cubesParent)
		{
			// Appends rather than replaces, so any entries already set in the Inspector stay ahead
			// of the children.
			cubes.Add(t.GetComponent<rotationCont>());
			// Names each child by its position, so the third child becomes "2".
			t.gameObject.name = i.ToString();
			i++;
		}
		
		// The cube group starts hidden until Enable is called.
		Disable();
		
		DisableParticles();
		


	}

	public void DisableParticles()
	{
		foreach(ParticleSystem p in particles)
		{
			p.Stop();
			// Clear also removes particles already emitted, so the effect vanishes at once instead
			// of dying out.
			p.Clear();
		}
	}
	public void EnableParticles()
	{
		foreach(ParticleSystem p in particles)
		{
			p.Play();
		}
	}

	public void Enable()
	{
		NGUITools.SetActive(cubesParent.gameObject, true);
	}
	
	public void Disable()
	{
		NGUITools.SetActive(cubesParent.gameObject, false);
	}
	
	public void setBackgroundColor(Color c)
	{
		backgroundCamera.backgroundColor = c;
	}
	
	public void setLightColor(Color c)
	{
		backgroundLight.color = c;
	}
	
	public void setRotationSpeed(float s)
	{
		// Changes the parent's own rotationCont, not the cubes; setSpeed is the one that reaches
		// each cube.
		cubesParent.GetComponent<rotationCont>().speed = s;
	}
	
	public void setRot(Vector3 rot)
	{
		foreach(rotationCont r in cubes)
		{
			r.axis = rot;
			// Restarting each cube's rotation is what puts the new axis into effect.
			r.startRotation();
		}
	}

	public void setSpeed(float s)
	{
		foreach(rotationCont r in cubes)
		{
			r.speed = s;
		}
	}

	public void setRotation(Quaternion rot)
	{
		foreach(rotationCont r in cubes)
		{
			r.setRotation(rot);
		}
	}



	public void setScale(Vector3 scale)
	{
		foreach(rotationCont r in cubes)
		{
			r.setScale(scale);
		}
	}

	
	public void startRotation()
	{
		foreach(rotationCont r in cubes)
		{
			r.startRotation();
		}
	}
	
	public void setTweening(Vector3 scale, float time, bool isAll)
	{
		if (isAll)
		{	
			foreach(rotationCont r in cubes)
			{
				r.tweenScale(scale, time);
			}
		}
		else
		{
			int i = 0;
			foreach(rotationCont r in cubes)
			{
				// Only even list positions tween: with six cubes, indices 0, 2 and 4 pulse while
				// 1, 3 and 5 keep their scale.
				if (i%2 == 0)
				{
					r.tweenScale(scale, time);
				}
				i++;
			}

		}
	}
	
	public void stopTweeningScale()
	{
		foreach(rotationCont r in cubes)
		{
			r.stopTweenScale();
		}
	}
	
	public void setWhite()
	{
		backgroundCamera.backgroundColor = backgroundColor_1;
		setLightColor(cubesColor_1);
	}
	
	public void setBlack()
	{
		backgroundCamera.backgroundColor = backgroundColor_2;
		setLightColor(cubesColor_2);
	}

	public void randomizeScenario()
	{
		// The integer Random.Range excludes its upper bound, so i is 0 to 8, and the loop redraws
		// until it differs from currentScenario, so the same preset never comes twice in a row.
		// Scenario 7 has no branch below, so drawing it only changes the rotation speed.
		int i = Random.Range(0,9);
		while (i == currentScenario)
		{
			i = Random.Range(0,9);
		}
		Debug.Log("Background type: " + i);	
		Scenario(i);	
	}

	IEnumerator lerpSpeed(float to)
	{
		// Steps the parent speed by 0.01 every 0.01 seconds until it passes the target, so it can
		// end up to 0.01 beyond it; going from 2.0 to 3.0 takes about 100 steps, at least one
		// second.
		if (to>cubesParent.GetComponent<rotationCont>().speed)
		{
			while (to>cubesParent.GetComponent<rotationCont>().speed)
			{
					cubesParent.GetComponent<rotationCont>().speed += 0.01f;
					yield return new WaitForSeconds(0.01f);		
			}
		}
		else
		{
			while (to<cubesParent.GetComponent<rotationCont>().speed)
			{
					cubesParent.GetComponent<rotationCont>().speed -= 0.01f;
					yield return new WaitForSeconds(0.01f);		
			}
		}
	}
	
	public void Scenario (int i)
	{
		currentScenario = i;
		// Stopping by name works because the coroutine is also started by name, so only one ramp
		// runs at a time.
		StopCoroutine("lerpSpeed");
		// The target speed is a random float between 1.8 and 3.5.
		StartCoroutine("lerpSpeed", UnityEngine.Random.Range(1.8f,3.5f));
		
		//Normal rotation
		if (i==0)
		{	
			// Presets 0 to 2 stop any running scale tween and reset the scale before changing the
			// axis.
			DisableParticles();
			
			stopTweeningScale();
			setRotation(Quaternion.identity);
			setScale(new Vector3(1.0f, 1.0f, 1.0f));
			setRot(new Vector3(0,0,1));
		}
		else if (i==1)
		{
			DisableParticles();
			
			stopTweeningScale();
			setScale(new Vector3(1.0f, 1.0f, 1.0f));
			setRot(new Vector3(1,0,1));
		}
		else if (i==2)
		{
			DisableParticles();
			stopTweeningScale();
			setScale(new Vector3(0.6f, 0.6f, 0.6f));
			setRot(new Vector3(1,1,1));	
		}
		
		// Small cubes with rotation
		else if (i==3)
		{
			DisableParticles();			
			setRotation(Quaternion.identity);
			setScale(new Vector3(1.0f, 1.0f, 1.0f));
			setRot(new Vector3(0,0,1));
			// The tween starts after the scale is reset to 1, sending every cube toward half scale
			// over 0.5 seconds.
			setTweening(new Vector3(0.5f,0.5f,0.5f), 0.5f, true);
		}
		
		// Big cubes with tween
		else if (i==4)
		{
			DisableParticles();
			
			setScale(new Vector3(1.2f, 1.2f, 1.2f));
			setRot(new Vector3(1,1,1));
			// Unlike presets 0 to 2, this one does not stop earlier tweens first.
			setTweening(new Vector3(0.5f,0.5f,0.5f), 0.5f, false);
		}
		
		// Everything goes small
		else if (i==5)
		{
			DisableParticles();
			
			setScale(new Vector3(1.0f, 1.0f, 1.0f));
			setRot(new Vector3(0,1,1));
			setTweening(new Vector3(0.0f,0.0f,0.0f), 0.5f, true);
		}
		else if (i==6)
		{
			DisableParticles();
			
			stopTweeningScale();
			setScale(new Vector3(1.0f, 1.0f, 1.0f));
			setRot(new Vector3(0,1,1));
			setTweening(new Vector3(0.0f,0.0f,0.0f), 0.5f, false);
		}
		
		// explosion
		else if (i ==8)
		{
			// The explosion presets shrink every cube to zero scale and play the particle systems
			// instead.
			stopTweeningScale();
			EnableParticles();
			
			setScale(new Vector3(0.0f, 0.0f, 0.0f));
		}
		else if (i ==9)
		{
			// Does the same as preset 8.
			stopTweeningScale();
			EnableParticles();
			
			setScale(new Vector3(0.0f, 0.0f, 0.0f));
		}
	}
}
