/*
 * Each frame this sets isChasing when a Player-tagged object is within seeDistance (500), and the
 * radar reads it to pick the blip texture.
 */
using UnityEngine;

[System.Serializable]
public class EnemyAI : MonoBehaviour {

    // Use this for initialization
    public bool isChasing = false;
    private float seeDistance = 500;
	public void Start () {
    }
	
	// Update is called once per frame
	public void Update () {
        GameObject[] p;
        p = GameObject.FindGameObjectsWithTag("Player");
        // Only the first object in the tag search is checked. With no Player-tagged object,
        // indexing p[0] throws.
        GameObject closestPlayer = p[0];
        float distToClosestPlayer = Vector3.Distance(closestPlayer.transform.position, transform.position);
        if (distToClosestPlayer < seeDistance) {
            isChasing = true;
        }else {
            isChasing = false;
        }

	}
}
