/*
 * Records the pillar's starting pose. On a collision it marks itself hit, and ten seconds later it
 * restores that pose and clears the flag.
 */
using System;
using System.Collections;
using UnityEngine;
using Boo.Lang;
using UnityScript.Lang;

[Serializable]
public class PillarController : MonoBehaviour
{
	private Vector3 origPos;
	private Quaternion origRot;
	private  bool    hit = false;
	private GameObject bike;

	
	
	// Use this for initialization
	public void  Start (){
        origPos = transform.position;
        origRot = transform.rotation;
        bike = GameObject.Find("Bike");
	}

	public IEnumerator ResetPillar (){
        hit = true;
        yield return new WaitForSeconds(10);
        hit = false;
        transform.position = origPos;
        transform.rotation = origRot;
		yield break;
	}
	
    public void  OnCollisionEnter ( Collision collision  ){
        foreach (ContactPoint contact in collision.contacts)
        {
            // StartCoroutine runs ResetPillar up to its first yield at once, so hit is already
            // true for the remaining contacts and only one reset starts.
            if(!hit) StartCoroutine(ResetPillar());
        }
	}

	public void Main()
	{
	}

}
