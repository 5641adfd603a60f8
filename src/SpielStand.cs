/*
 * Holds the state of one game scene and publishes itself through the static singleton, which
 * BallKollider and Tasche use to play sounds, register split balls and change the ball count. In
 * each frame, Update handles the menu keys and turns the cue pivot with the horizontal axis. While
 * any tracked body moves fast, the cue stays idle. Once all bodies have slowed, it moves to the
 * player ball, the vertical axis pulls it back, and Fire1 fires an impulse and counts a shot. When
 * the ball count reaches zero, the shot count is compared with the "lowscore" in PlayerPrefs,
 * where fewer shots is better.
 */
using System.Collections.Generic;
using System;
using UnityEngine;
using UnityEngine.UI;

public class SpielStand : MonoBehaviour
{
    public float rot_bewegung_geschwindigkeit = 1.0f;
    public float stock_bewegung_geschwindigkeit = 1.0f;
    public float schlag_stärke = 0.5f;
    public int score = 0;
    /// <summary>
    /// Counts the live balls; splits raise it and pockets or removal of the smallest balls lower
    /// it.
    /// </summary>
    private int ball_zahl = 1;

    public AudioSource won;
    public AudioSource won_highscore;
    public AudioSource blip;
    public AudioSource blip_zwischen;
    public AudioSource explode;
    public AudioSource cue;
    public AudioSource drop;

    public List<GameObject> bälle;
    public GameObject spielerBall;

    public GameObject stock_fokus;
    public GameObject stock_echt;
    public SpriteRenderer sr_stock_echter;

    /// <summary>
    /// Filled in Start from bälle and extended by BallKollider; entries for destroyed balls are
    /// dropped in sgibtBewegungen.
    /// </summary>
    internal List<Rigidbody2D> rb_bälle;
    Rigidbody2D rb_spielerBall;

    public Text label;
    public Text label2;

    /// <summary>
    /// Compared with a squared speed, so the real speed threshold is about 1.22.
    /// </summary>
    const float maxv = 1.5f;
    /// <summary>
    /// Set in Start, so the static methods and other scripts depend on Start having run first.
    /// </summary>
    public static SpielStand singleton;

    public bool bewegt(Rigidbody2D rb)
    {
        // True when the body is slow (squared speed below 1), despite the name.
        return rb.velocity.sqrMagnitude < 1.0f;
    } 


    /// <summary>
    /// Builds the number from units of 100, 20, 5, 2 and 1 taken greedily, largest first; zero or
    /// negative input returns "ala". Example: 27 gives "mute luka tu". Nothing calls this.
    /// </summary>
    string nimi_nanpa_tan_nanpa(int n)
    {
        string result = "ala";
        while (n >= 100)
        {
            n -= 100;
            if(result == "ala")
            {
                result = "ale";
            }
            else
            {
                result += " ale";
            }
        }
        while (n >= 20)
        {
            n -= 20;
            if(result == "ala")
            {
                result = "mute";
            }
            else
            {
                result += " mute";
            }
        }
        while (n >= 5)
        {
            n -= 5;
            if(result == "ala")
            {
                result = "luka";
            }
            else
            {
                result += " luka";
            }
        }
        while (n >= 2)
        {
            n -= 2;
            if(result == "ala")
            {
                result = "tu";
            }
            else
            {
                result += " tu";
            }
        }
        while (n >= 1)
        {
            n -= 1;
            if(result == "ala")
            {
                result = "wan";
            }
            else
            {
                result += " wan";
            }
        }

        return result;
    }



    /// <summary>
    /// Returns true if any tracked ball or the player ball still has a squared speed of at least
    /// maxv. As a side effect, every slower body is set to zero velocity so slow drift ends and the
    /// next shot can start.
    /// </summary>
    bool sgibtBewegungen()
    {
        bool bewegungen = false;
        // Destroyed Unity objects compare equal to null, so this drops balls removed by pockets or
        // splits before the loop reads their velocity.
        rb_bälle.RemoveAll(rb => rb == null);

        for (int i = 0; i < rb_bälle.Count; i++)
        {
            Rigidbody2D rb = rb_bälle[i];
            // The loop never stops early, so every slow body is zeroed in the same pass.
            if (rb.velocity.sqrMagnitude >= maxv)
            {
                bewegungen = true;
            }
            else
            {
                rb.velocity = Vector3.zero;
            }
        }

        if (rb_spielerBall.velocity.sqrMagnitude >= maxv)
        {
            bewegungen = true;
        }
        else
        {
            rb_spielerBall.velocity = Vector3.zero;
        }

        return bewegungen;
    }

    public static void IncrementBallZahl()
    {
        singleton.ball_zahl++;
    }

    public static void DecrementBallZahl()
    {
        singleton.ball_zahl--;
        // Counts at or below zero trigger the score check, which happens on each later decrement
        // as well.
        if (singleton.ball_zahl <= 0)
        {
            // If no value is stored yet, 999 is used. Only a strictly lower score replaces it:
            // with 12 stored, a score of 9 is saved and plays won_highscore, while a score of 12
            // plays won.
            int highscore = PlayerPrefs.GetInt("lowscore", 999);
            if (highscore > singleton.score){
                PlayerPrefs.SetInt("lowscore", singleton.score);
                singleton.label2.text = "lowscore: "+singleton.score;
                singleton.won_highscore.Play();
            } else
            {
                singleton.won.Play();
            }
        }
    }


    void Start()
    {
        singleton = this;
        // Resets the count to the single starting ball.
        ball_zahl = 1;
        rb_bälle = new List<Rigidbody2D>(bälle.Count);
        for(int i = 0; i < bälle.Count; i++)
        {
            rb_bälle.Add(bälle[i].GetComponent<Rigidbody2D>());
        }
        rb_spielerBall = spielerBall.GetComponent<Rigidbody2D>();

        label.text = "shots: " + score;
        label2.text = "lowscore: " + PlayerPrefs.GetInt("lowscore", 999);
    }


    void Update()
    {
        if (Input.GetKeyDown(KeyCode.N))
        {
            Application.LoadLevel(0);
        }

        if (Input.GetKeyDown(KeyCode.Escape))
        {
            Application.Quit();
            // Returning skips the rest of the frame after Quit is requested.
            return;
        }


        if (Input.GetKeyDown(KeyCode.F))
        {
            Screen.fullScreen = !Screen.fullScreen;
            Cursor.visible = false;
        }

        float hor = Input.GetAxis("Horizontal");
        float vert = Input.GetAxis("Vertical");

        // The pivot turns about the z axis at rot_bewegung_geschwindigkeit degrees per second at
        // full stick.
        stock_fokus.transform.Rotate(Vector3.forward, Time.deltaTime * hor * rot_bewegung_geschwindigkeit);

        // While bodies are moving, the cue is parked at local x 0.15, drawn half transparent, and
        // no shot can be taken.
        if (sgibtBewegungen())
        {
            Vector3 sp = stock_echt.transform.localPosition;
            sp.x = 0.15f;
            stock_echt.transform.localPosition = sp;
            sr_stock_echter.color = new Color(1, 1, 1, 0.5f);
            return;
        }
        sr_stock_echter.color = new Color(1, 1, 1, 1.0f);
        Vector3 spielerball_pos = spielerBall.transform.position;
        spielerball_pos.z = 0;
        stock_fokus.transform.position = spielerball_pos;
        stock_echt.SetActive(true);
        Vector3 lp = stock_echt.transform.localPosition;
        // Local x is kept in [-1, 0], with -lp.x as the pull-back. With lp.x -0.5, a speed of 1,
        // dt 0.1 and vert 1, the result is -0.4. The parked value 0.15 clamps to 0 on the first
        // free frame.
        lp.x = -Mathf.Clamp01(-lp.x - stock_bewegung_geschwindigkeit * Time.deltaTime * vert);
        stock_echt.transform.localPosition = lp;

        if (Input.GetButtonDown("Fire1"))
        {
            score++;
            label.text = "shots: " + score;
            singleton.cue.Play();
            Vector3 hit_forward = -stock_echt.transform.right;
            // With lp.x in [-1, 0] and schlag_stärke 0.5, no pull gives 1.7 and full pull gives
            // 4.2 after the scaling below.
            float init_force = schlag_stärke * (1.0f - lp.x);
            init_force = (init_force - 0.2f) * 5 + 0.2f;
            Debug.Log("init_force = " + init_force);
            rb_spielerBall.AddForce(hit_forward * init_force, ForceMode2D.Impulse);
        }
    }
}
