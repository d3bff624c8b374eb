/*
 * An orb pickup that finds the bike and main game objects by name in Awake and hides its visual
 * holder in Start. Each frame it shows and spins its three rings only while the bike is within 200
 * units, hiding them again farther away. The first time the bike's collider enters its trigger, it
 * plays its audio and asks MainGame to show either a DYK message or the orb counter with its point
 * value. It then destroys itself one second later.
 */
using System;
using System.Collections;
using UnityEngine;
using Boo.Lang;
using UnityScript.Lang;

[Serializable]
public class OrbController : MonoBehaviour
{
	public bool isDYK = false;
	public int  dykNum = 0;
	private  float pointValue  =  1000;
	private  GameObject mainGO;
	public GameObject orbHolder;
	public Transform ring1;
	public Transform ring2;
	public Transform ring3;
	/// <summary>
	/// Set on the first bike hit so that later trigger entries during the one-second wait do not
	/// replay the sound or award the orb again.
	/// </summary>
	private  bool    collected = false;
	private  GameObject    bike;
	
	
	public void Awake()
	{
		mainGO = GameObject.Find("MainGO");

		bike      = GameObject.Find("Bike");

		GameObject orbMessageHolder = GameObject.Find("OrbMessageHolder");
		GUIText orbMessageText = GameObject.Find("OrbMessageText").guiText;		
	}
	
	// Use this for initialization
	public void  Start (){
	if(orbHolder) orbHolder.gameObject.SetActiveRecursively(false);		
	}
	
	// Update is called once per frame
	public void  Update (){
		if(bike)
		{
			var distanceToTarget = Vector3.Distance(bike.transform.position, transform.position);
			if(distanceToTarget < 200)
			{
				if(orbHolder.gameObject.active == false) orbHolder.gameObject.SetActiveRecursively(true);
				// Each ring turns 100 degrees per second about each of its local x, y and z axes,
				// and scaling by deltaTime keeps that speed the same at any frame rate.
				ring1.transform.Rotate  (new Vector3(1,0,0) * Time.deltaTime * 100);
				ring1.transform.Rotate  (new Vector3(0,1,0) * Time.deltaTime * 100);
				ring1.transform.Rotate  (new Vector3(0,0,1) * Time.deltaTime * 100);
				
				ring2.transform.Rotate  (new Vector3(1,0,0) * Time.deltaTime * 100);
				ring2.transform.Rotate  (new Vector3(0,1,0) * Time.deltaTime * 100);
				ring2.transform.Rotate  (new Vector3(0,0,1) * Time.deltaTime * 100);
				
				ring3.transform.Rotate  (new Vector3(1,0,0) * Time.deltaTime * 100);
				ring3.transform.Rotate  (new Vector3(0,1,0) * Time.deltaTime * 100);
				ring3.transform.Rotate  (new Vector3(0,0,1) * Time.deltaTime * 100);
			}
			else
			{
				if(orbHolder.gameObject.active) orbHolder.gameObject.SetActiveRecursively(false);
			}
		}
	}
	
	//this determines what happens on a bike/orb collision
	public IEnumerator OnTriggerEnter (Collider other ){
		if (other.name == "BikeCollider" && collected == false)
        {
			collected = true;
			audio.Play();
			
			//pop the orb counter or DYK on the screen
			if(isDYK) (mainGO.GetComponent(typeof(MainGame)) as MainGame).StartCoroutine(     (mainGO.GetComponent(typeof(MainGame)) as MainGame).ShowDYK(dykNum)        );
				else  (mainGO.GetComponent(typeof(MainGame)) as MainGame).StartCoroutine(     (mainGO.GetComponent(typeof(MainGame)) as MainGame).ShowOrbCollector(pointValue) );
			// The one-second wait lets the pickup sound play before Destroy removes the object
			// along with its AudioSource.
			yield return new WaitForSeconds(1);
			Destroy (gameObject);
        }
		yield break;
	}

	public void Main()
	{
	}
}
