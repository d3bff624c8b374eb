/*
 * Turns on the gridTop object when the bike's collider enters this trigger; nothing here turns it
 * off again.
 */
using System;
using UnityEngine;
using Boo.Lang;
using UnityScript.Lang;

[Serializable]
public class OutlandsCheckController : MonoBehaviour
{
        public GameObject gridTop;
	// Use this for initialization
	public void Awake()
	{
	
	}
	
	public void OnTriggerEnter(Collider other)
	{
		if(other.name =="BikeCollider") gridTop.active = true;
	}

	public void Main()
	{
	}
}
