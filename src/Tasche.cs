/*
 * Acts as a pocket trigger. The player ball is stopped and sent back to startpos, unless klein is
 * set, in which case it is ignored. A "ball" is destroyed and counted out only if its width is
 * below 1; when klein is set, widths above 0.4 are also ignored. For example, 0.3 is taken
 * anywhere, 0.5 only where klein is false, and 1.2 nowhere.
 */
using UnityEngine;

public class Tasche : MonoBehaviour
{
    public SpielStand ss;

    public static Vector3 startpos = new Vector3(3.131584f, 0f, 5);

    public bool klein = false;


    private void OnTriggerEnter2D(Collider2D collider)
    {
        GameObject go = collider.gameObject;
        if(go.tag == "spieler")
        {
            if (klein)
            {
                return;
            }

            Rigidbody2D rb = go.GetComponent<Rigidbody2D>();
            rb.velocity = Vector2.zero;
            rb.transform.position = startpos;
            SpielStand.singleton.drop.Play();
        } else if(go.tag == "ball")
        {
            CircleCollider2D cc = go.GetComponent<CircleCollider2D>();
            if(klein && cc.bounds.size.x > 0.4)
            {
                return;
            }
            if (cc.bounds.size.x < 1f)
            {
                Destroy(go);
                SpielStand.singleton.drop.Play();
                SpielStand.DecrementBallZahl();
            }
        }
    }

}
