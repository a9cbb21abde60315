/*
 * Destroys its own GameObject once more than timer seconds have passed since it began updating.
 */
using UnityEngine;

public class SelfDestructScript : MonoBehaviour {

    public float timer = 1.0f;

    float counter = 0.0f;

    void Update () {
        counter += Time.deltaTime;
        if(counter > timer)
        {
            DestroyObject(this.gameObject);
        }
	}
}
