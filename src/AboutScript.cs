using UnityEngine;

public class AboutScript : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		// Any left click anywhere on the about screen returns to the title scene.
		if (Input.GetMouseButtonDown(0))
			Application.LoadLevel("Title");
	}
}
