/*
 * Plays the blip_zwischen sound when a collider tagged "ball" hits this object, unless that sound
 * is already playing.
 */
using UnityEngine;

public class OtherBallKollider : MonoBehaviour
{
    void OnCollisionEnter2D(Collision2D collision)
    {
        if (collision.collider.tag == "ball")
        {
            // Checking isPlaying stops rapid repeated contacts from restarting the clip.
            if (!SpielStand.singleton.blip_zwischen.isPlaying)
            {
                SpielStand.singleton.blip_zwischen.Play();
            }
        }
    }
}
