/*
 * Waits a tenth of a second after starting, then loads the scene named tron.
 */
using System;
using System.Collections;
using UnityEngine;
using Boo.Lang;
using UnityScript.Lang;

[Serializable]
public class Preloader : MonoBehaviour
{
	// Use this for initialization
	public IEnumerator  Start (){
		yield return new WaitForSeconds(0.1f);
        Application.LoadLevel("tron");
	}
	
	public void  Main (){
	}
}
