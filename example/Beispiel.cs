// The example does the Unity player's part: it builds the two scenes in code, plays one frame per
// input line and prints what the game shows. A line holds words, any of:
//   Fire1, N, Escape, F            the buttons and keys pressed in this frame
//   Horizontal=1, Vertical=-0.5    the axes, 0 when not named
//   hit=K,L                        bodies K and L collide (0 is the player ball, copies come last)
//   pocket=P,K                     body K enters pocket P (0 to 3 corners, 4 and 5 the small ones)
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

/// <summary>
/// Starts a scene by index. LoadLevel drops every live object. The code below then rebuilds the
/// scene and fills in its fields, and only after that is Start sent, so every script starts with
/// its references set. The Transform list is read once, before the loop, so an object made inside a
/// Start is not started here.
/// </summary>
public static class Beispiel
{
    public static void LadeSzene(int level)
    {
        Application.LoadLevel(level);
        if (level == 0)
        {
            new GameObject("titel").AddComponent<TitelScript>().text = Schrift("text");
        }
        else
        {
            // Any level but 0 builds the table. The order of creation fixes the numbers that input
            // lines use: the player ball is body 0, the 1.4-wide ball is body 1, and the pockets
            // are counted in the order of the loop below.
            SpielStand ss = new GameObject("spiel").AddComponent<SpielStand>();
            ss.won = Ton("won");
            ss.won_highscore = Ton("won_highscore");
            ss.blip = Ton("blip");
            ss.blip_zwischen = Ton("blip_zwischen");
            ss.explode = Ton("explode");
            ss.cue = Ton("cue");
            ss.drop = Ton("drop");
            ss.label = Schrift("label");
            ss.label2 = Schrift("label2");
            ss.spielerBall = Ball("spieler", Tasche.startpos, 0.2f);
            ss.spielerBall.AddComponent<BallKollider>();
            GameObject ball = Ball("ball", new Vector3(-2, 0, 0), 1.4f);
            ball.AddComponent<OtherBallKollider>();
            ss.bälle = new List<GameObject> { ball };
            ss.stock_fokus = new GameObject("stock_fokus");
            ss.stock_echt = new GameObject("stock_echt");
            // Because stock_echt is a child of stock_fokus, turning stock_fokus carries the cue's
            // world position and its right vector round with it.
            ss.stock_echt.transform.parent = ss.stock_fokus.transform;
            ss.sr_stock_echter = ss.stock_echt.AddComponent<SpriteRenderer>();
            for (int i = 0; i < 6; i++)
            {
                Tasche tasche = new GameObject("tasche").AddComponent<Tasche>();
                tasche.ss = ss;
                tasche.klein = i >= 4;
            }
            ss.rot_bewegung_geschwindigkeit = 90;
        }
        foreach (Transform t in Object.FindObjectsOfType<Transform>())
        {
            t.gameObject.SendMessage("Start");
        }
    }

    static AudioSource Ton(string name) => new GameObject(name).AddComponent<AudioSource>();

    static Text Schrift(string name) => new GameObject(name).AddComponent<Text>();

    /// <summary>
    /// The collider's default radius of 0.5, doubled and multiplied by the scale, gives a shown
    /// width equal to breite, for example 1.4 for the big ball.
    /// </summary>
    static GameObject Ball(string tag, Vector3 pos, float breite)
    {
        GameObject go = new GameObject(tag);
        go.tag = tag;
        go.AddComponent<Rigidbody2D>();
        go.AddComponent<CircleCollider2D>();
        go.transform.position = pos;
        go.transform.localScale = new Vector3(breite, breite, 1);
        return go;
    }

    /// <summary>
    /// Plays one frame for one input line: Update on every object first, then the hit and pocket
    /// words, then movement and damping. If an Update switched the level, the new scene is built
    /// and the rest of the line is skipped.
    /// </summary>
    public static void Schritt(string zeile)
    {
        int level = Application.loadedLevel;
        Time.deltaTime = 0.1f;
        Input.zeile = zeile;
        foreach (Transform t in Object.FindObjectsOfType<Transform>())
        {
            t.gameObject.SendMessage("Update");
        }
        if (Application.loadedLevel != level)
        {
            LadeSzene(Application.loadedLevel);
            return;
        }
        foreach (string wort in zeile.Split(' '))
        {
            string[] teile = wort.Split('=', ',');
            // Read again for each word, so a later word sees bodies that an earlier word added or
            // removed.
            Rigidbody2D[] körper = Object.FindObjectsOfType<Rigidbody2D>();
            if (teile[0] == "hit")
            {
                // Words other than hit and pocket, such as Fire1 or an empty word, match neither
                // branch. An index beyond the live bodies throws.
                Rigidbody2D k = körper[int.Parse(teile[1])], l = körper[int.Parse(teile[2])];
                Collision2D stoß_k = Stoß(k, l), stoß_l = Stoß(l, k);
                k.gameObject.SendMessage("OnCollisionEnter2D", stoß_k);
                l.gameObject.SendMessage("OnCollisionEnter2D", stoß_l);
            }
            else if (teile[0] == "pocket")
            {
                Tasche tasche = Object.FindObjectsOfType<Tasche>()[int.Parse(teile[1])];
                tasche.gameObject.SendMessage("OnTriggerEnter2D", körper[int.Parse(teile[2])].gameObject.GetComponent<CircleCollider2D>());
            }
        }
        // Moves each body by its velocity times 0.1, then keeps 90% of its speed. For example, (2,
        // 0) moves 0.2 along x and leaves (1.8, 0).
        foreach (Rigidbody2D rb in Object.FindObjectsOfType<Rigidbody2D>())
        {
            rb.transform.position += new Vector3(rb.velocity.x, rb.velocity.y, 0) * Time.deltaTime;
            rb.velocity = rb.velocity * 0.9f;
        }
        foreach (AudioSource ton in Object.FindObjectsOfType<AudioSource>())
        {
            ton.Stop();
        }
    }

    // What body a feels when it meets body b.
    static Collision2D Stoß(Rigidbody2D a, Rigidbody2D b)
    {
        // The normal is the unit vector from b towards a. Two bodies on the same spot give 0/0 and
        // so NaN components.
        Vector2 d = a.transform.position - b.transform.position;
        return new Collision2D
        {
            collider = b.gameObject.GetComponent<Collider2D>(),
            contacts = new[] { new ContactPoint2D { normal = d / d.magnitude } },
            relativeVelocity = a.velocity - b.velocity,
        };
    }

    /// <summary>
    /// Up to two decimals with trailing zeros dropped and a point as separator: (1.5, -0.156)
    /// prints as (1.5, -0.16).
    /// </summary>
    static string Zeige(Vector2 v) => string.Format(CultureInfo.InvariantCulture, "({0:0.##}, {1:0.##})", v.x, v.y);

    static void ZeigeBild()
    {
        foreach (Text text in Object.FindObjectsOfType<Text>())
        {
            Console.WriteLine(text.text);
        }
        Rigidbody2D[] körper = Object.FindObjectsOfType<Rigidbody2D>();
        // The body numbers printed here are the indices that hit= and pocket= take in the next
        // line.
        for (int i = 0; i < körper.Length; i++)
        {
            Rigidbody2D rb = körper[i];
            Console.WriteLine($"body {i} {rb.tag} at {Zeige(rb.transform.position)} width {rb.gameObject.GetComponent<CircleCollider2D>().bounds.size.x:0.###} velocity {Zeige(rb.velocity)}");
        }
        foreach (SpielStand ss in Object.FindObjectsOfType<SpielStand>())
        {
            Console.WriteLine($"cue at {Zeige(ss.stock_echt.transform.position)} direction {Zeige(-ss.stock_echt.transform.right)} alpha {ss.sr_stock_echter.color.a}");
        }
        // Printed only when either value differs from its starting one.
        if (Screen.fullScreen || !Cursor.visible)
        {
            Console.WriteLine($"full screen {Screen.fullScreen}, cursor {Cursor.visible}");
        }
    }

    public static void Main()
    {
        LadeSzene(0);
        ZeigeBild();
        string zeile;
        // The loop ends at the end of input or when a script quits, and no picture follows the
        // frame that quit.
        while (Application.isPlaying && (zeile = Console.ReadLine()) != null)
        {
            Schritt(zeile);
            if (Application.isPlaying)
            {
                ZeigeBild();
            }
        }
    }
}
