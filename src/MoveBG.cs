/*
 * Moves this object up and to the right each frame, and resets it to (0,0,100) once it leaves the
 * region x<100, y<50.
 */
using UnityEngine;

public class MoveBG : MonoBehaviour {
    public float fspeed = 10;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {

            if (transform.localPosition.x < 100.0f && transform.localPosition.y < 50)
            {
                // Vertical speed is half the horizontal speed.
                transform.Translate(Vector3.up * 0.5f * fspeed * Time.deltaTime);
                transform.Translate(Vector3.right * fspeed * Time.deltaTime);
            }
            else
                transform.localPosition = new Vector3(0, 0, 100);
	}
}
