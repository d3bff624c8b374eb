/*
 * Shows the waypoint's name on its text mesh at start. When the bike's collider enters the
 * trigger, it passes locationName to MainGame's BackToFlash.
 */
using System;
using UnityEngine;
using Boo.Lang;
using UnityScript.Lang;

[Serializable]
public class WaypointController : MonoBehaviour
{
	public String      waypointName;
	public TextMesh    waypointText;
	public String      locationName;
	private GameObject mainGO;
	
	// Use this for initialization
	public void  Start (){
        mainGO = GameObject.Find("MainGO");
        waypointText.text = waypointName;
	}
	
	public void OnTriggerEnter(Collider other)
	{
        if( other.name == "BikeCollider")
			(mainGO.GetComponent(typeof(MainGame)) as MainGame).BackToFlash(locationName);
	}

	public void Main()
	{
	}

}
