using UnityEngine;

public class Clickable : _Mono {

	public string nickname;  //Not used. Good for debugging.

	void Start () {
		// Needs a layer named "Clickable" to exist in the project settings.
		gameObject.layer = LayerMask.NameToLayer("Clickable");
	}
}
