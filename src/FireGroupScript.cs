using UnityEngine;

public class FireGroupScript : MonoBehaviour {

	/// <summary>
	/// The calendar year in which this group's fires show.
	/// </summary>
	public int year;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
