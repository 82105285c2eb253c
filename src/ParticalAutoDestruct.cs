/*
 * Destroys the assigned particle system's GameObject once it stops playing; nothing happens while
 * it is unassigned.
 */
using UnityEngine;

public class ParticalAutoDestruct : MonoBehaviour {
    public ParticleSystem Partical;

    void Update()
    {
        if (Partical != null && Partical.isPlaying == false)
        {
            Destroy(Partical.gameObject);
        }
    }
}
