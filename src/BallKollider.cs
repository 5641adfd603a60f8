/*
 * Splits a ball in two when a collider tagged "ball" hits this object, or removes it once it is
 * too small to split. The ball is halved in scale and cloned, and the clone is registered with
 * SpielStand.singleton so its motion is tracked and the live-ball count stays right. The two
 * halves are pushed apart along the line at right angles to the contact normal, moving in opposite
 * directions.
 */
using UnityEngine;

public class BallKollider : MonoBehaviour
{
    void OnCollisionEnter2D(Collision2D collision)
    {
        // Logs the tag of every collider that hits this object, not only balls.
        Debug.Log(collision.collider.tag);
        if (collision.collider.tag == "ball")
        {
            SpielStand.singleton.blip.Play();

            GameObject go_orig_ball = collision.collider.gameObject;
            Rigidbody2D orig_rb = go_orig_ball.GetComponent<Rigidbody2D>();
            CircleCollider2D orig_cc = go_orig_ball.GetComponent<CircleCollider2D>();
            // A ball at or below this bounds width is not split again; it is destroyed and counted
            // out, and the method returns before any clone is made.
            if(orig_cc.bounds.size[0] > 0.08807373f)
            {
                go_orig_ball.transform.localScale = go_orig_ball.transform.localScale / 2;
            }
            else
            {
                Destroy(go_orig_ball);
                SpielStand.DecrementBallZahl();
                return;
            }

            // The width comes from the collider bounds and sets how far each half is moved from
            // the shared centre.
            float ball_breite = orig_cc.bounds.size[0];

            GameObject go_neuer_ball = GameObject.Instantiate(go_orig_ball);
            Vector2 hit_normal = collision.contacts[0].normal;
            // This is the normal turned a quarter turn: a normal of (0,1) gives (1,0), so the
            // halves move apart along x.
            Vector2 parallel_direction = new Vector2(hit_normal.y, -hit_normal.x);
            Vector3 parralel_3 = new Vector3(hit_normal.y, -hit_normal.x, 0.0f);
            Rigidbody2D second_rb = go_neuer_ball.GetComponent<Rigidbody2D>();
            // Without registering the clone, sgibtBewegungen would neither see it moving nor stop
            // it when it slows.
            SpielStand.singleton.rb_bälle.Add(second_rb);
            SpielStand.singleton.explode.Play();
            SpielStand.IncrementBallZahl();

            go_orig_ball.transform.position += parralel_3 * ball_breite/2;
            go_neuer_ball.transform.position -= parralel_3 * ball_breite/2;

            // Each half gets half the impact speed: a relative speed of 4 sends the halves apart
            // at 2 each.
            orig_rb.velocity = parallel_direction * collision.relativeVelocity.magnitude / 2;
            second_rb.velocity = -parallel_direction * collision.relativeVelocity.magnitude / 2;
        }
    }
}
