/*
 * Plays one of three assigned clips, chosen at random when the object starts.
 */
using System;
using UnityEngine;
using Boo.Lang;
using UnityScript.Lang;

[Serializable]
public class SparksController : MonoBehaviour
{
	public AudioClip sound1;
	public AudioClip sound2;
	public AudioClip sound3;
	// Use this for initialization
	public void  Start (){
	// The integer overload of Range excludes its maximum, so r is 0, 1 or 2.
	var r = UnityEngine.Random.Range(0,3);
	if (r == 0) audio.clip = sound1;
	else if (r == 1) audio.clip = sound2;
	else if (r == 2) audio.clip = sound3;
	print(r);
	audio.Play();
	}

	public void Main()
	{
	}
}
