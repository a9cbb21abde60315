/*
 * Keeps a fire sprite hidden until the calendar reaches its parent group's year. Counting only
 * unpaused time, it then shows the sprite between start and end seconds and destroys it at end.
 */
using UnityEngine;

public class FireScript : _Mono {

	public float start = 0.5f, end = 2.0f;
	private float timer;
	private int startingYear;

	// Use this for initialization
	void Start () {
		alpha = 0.0f;
		startingYear = transform.parent.gameObject.GetComponent<FireGroupScript>().year;
	}
	
	// Update is called once per frame
	void Update () {
	
	if(startingYear == Globals.gamePlayManagerScript.year && !Globals.gamePlayManagerScript.paused){
		timer += Time.deltaTime;
		if(timer > start && timer < end){
			alpha = 1.0f;
		} else if(timer >= end){
			Destroy(gameObject);
		}
	}
	}
}
