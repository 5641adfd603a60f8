/*
 * Tests drive the table scene through Beispiel.Schritt one input line at a time and check texts,
 * bodies, the cue and the sound lines printed during a frame. Each test starts from a freshly
 * built level 1 with no prefs file. Bodies are numbered as FindObjectsOfType returns them: player
 * ball 0, the big ball 1, copies after. Velocities read after a step have already been damped
 * once.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

// Drives the game as the example joins it; the scripts share static state, so one class, in sequence.
public class SpielTests
{
    /// <summary>
    /// xUnit creates a new instance for each test, so this runs before every test and undoes saved
    /// lowscores and any earlier quit.
    /// </summary>
    public SpielTests()
    {
        File.Delete("PlayerPrefs.txt");
        Application.isPlaying = true;
        Beispiel.LadeSzene(1);
    }

    /// <summary>
    /// Returns everything printed during the one frame, such as the sound: lines from
    /// AudioSource.Play.
    /// </summary>
    static string Schritt(string zeile)
    {
        StringWriter aus = new StringWriter();
        Console.SetOut(aus);
        Beispiel.Schritt(zeile);
        return aus.ToString();
    }

    static Rigidbody2D[] Körper() => Object.FindObjectsOfType<Rigidbody2D>();

    static SpielStand ss => SpielStand.singleton;

    [Fact]
    public void Titelmenü_wählt_startet_und_beendet()
    {
        Beispiel.LadeSzene(0);
        TitelScript titel = Object.FindObjectsOfType<TitelScript>()[0];
        // Vertical=-1 moves the brackets to the second entry and Vertical=1 moves them back. Fire1
        // on the first entry loads level 1; on the second it quits.
        Schritt("Vertical=-1");
        Assert.Equal("open\n[pini]", titel.text.text);
        Schritt("Vertical=1");
        Assert.Equal("[open]\npini", titel.text.text);
        Schritt("Fire1");
        Assert.Equal(1, Application.loadedLevel);
        Assert.Equal("shots: 0", ss.label.text);
        Beispiel.LadeSzene(0);
        Schritt("Vertical=-1");
        Schritt("Fire1");
        Assert.False(Application.isPlaying);
    }

    [Fact]
    public void Zielen_und_Stoß_entlang_des_Stocks()
    {
        Schritt("Horizontal=1");
        Vector2 richtung = -ss.stock_echt.transform.right;
        // The expected -0.156 is about -sin 9°, which matches a speed of 90 times a deltaTime of
        // 0.1 for one frame.
        Assert.Equal(-0.156f, richtung.y, 3);
        string aus = Schritt("Fire1");
        Assert.Contains("sound: cue", aus);
        Assert.Equal("shots: 1", ss.label.text);
        // Dividing by 0.9 undoes the damping in the shot's own frame; the expected speed is 1.7
        // along the cue.
        Vector2 v = Körper()[0].velocity / 0.9f;
        Assert.Equal(1.7f * richtung.x, v.x, 3);
        Assert.Equal(1.7f * richtung.y, v.y, 3);
    }

    [Fact]
    public void Ziehen_bleibt_zwischen_0_und_1()
    {
        Schritt("Vertical=1");
        Assert.Equal(0f, ss.stock_echt.transform.localPosition.x);
        for (int i = 0; i < 15; i++)
        {
            Schritt("Vertical=-1");
        }
        // Fifteen pulls of -1 are expected to stop at -1, and the full pull then gives a shot of
        // speed 4.2 instead of 1.7.
        Assert.Equal(-1f, ss.stock_echt.transform.localPosition.x, 5);
        Schritt("Fire1");
        Assert.Equal(4.2f, Körper()[0].velocity.magnitude / 0.9f, 3);
    }

    [Fact]
    public void Stock_ruht_solange_etwas_rollt()
    {
        Schritt("Fire1");
        // The ball from the first shot is still rolling, so the second Fire1 must not count, and
        // the cue shows faded at alpha 0.5.
        Schritt("Fire1 Vertical=-1 Horizontal=1");
        Assert.Equal("shots: 1", ss.label.text);
        Assert.Equal(0.5f, ss.sr_stock_echter.color.a);
        Assert.Equal(0.15f, ss.stock_echt.transform.localPosition.x);
        Assert.NotEqual(0f, ss.stock_fokus.transform.right.y);
        Assert.False(ss.bewegt(Körper()[0]));
        Schritt("");
        Schritt("");
        Schritt("");
        Assert.Equal(Vector2.zero, Körper()[0].velocity);
        Assert.True(ss.bewegt(Körper()[0]));
        Assert.Equal(1f, ss.sr_stock_echter.color.a);
        // A split's copy counts; a dropped ball no more.
        Körper()[0].velocity = new Vector2(-4, 0);
        Schritt("hit=0,1");
        Körper()[0].velocity = Vector2.zero;
        Schritt("pocket=0,1");
        Schritt("");
        Assert.Equal(0.5f, ss.sr_stock_echter.color.a);
        Körper()[1].velocity = Vector2.zero;
        Schritt("");
        Assert.Equal(1f, ss.sr_stock_echter.color.a);
    }

    [Fact]
    public void Getroffener_Ball_teilt_sich()
    {
        Körper()[0].velocity = new Vector2(-2, 0);
        string aus = Schritt("hit=0,1");
        Rigidbody2D[] k = Körper();
        Assert.Equal(3, k.Length);
        // A hit at speed 2 is expected to split the 1.4-wide ball into two balls of width 0.7 that
        // move apart along y at 0.9.
        Assert.Equal(0.7f, k[2].gameObject.GetComponent<CircleCollider2D>().bounds.size.x, 5);
        Assert.Equal(-0.45f, k[1].transform.position.y, 5);
        Assert.Equal(0.45f, k[2].transform.position.y, 5);
        Assert.Equal(new Vector2(0, -0.9f), k[1].velocity);
        Assert.Equal(new Vector2(0, 0.9f), k[2].velocity);
        Assert.Contains("sound: blip", aus);
        Assert.Contains("sound: explode", aus);
    }

    [Fact]
    public void Teilen_nur_über_der_Schwelle()
    {
        ss.bälle[0].transform.localScale = new Vector3(0.0881f, 0.0881f, 1);
        // At scale 0.0881 the ball still splits; at 0.088 it no longer does, the ball is gone and
        // the round ends with won_highscore.
        Schritt("hit=0,1");
        Assert.Equal(3, Körper().Length);
        Beispiel.LadeSzene(1);
        ss.bälle[0].transform.localScale = new Vector3(0.088f, 0.088f, 1);
        string aus = Schritt("hit=0,1");
        Assert.Single(Körper());
        Assert.Contains("sound: won_highscore", aus);
    }

    [Fact]
    public void Ball_auf_Ball_klingt_nur_einmal()
    {
        Schritt("hit=0,1");
        string aus = Schritt("hit=1,2 hit=1,2");
        // Split gives one more part than there are matches, so 2 parts means the sound played
        // exactly once for the two hit words.
        Assert.Equal(2, aus.Split("sound: blip_zwischen").Length);
    }

    [Fact]
    public void Ball_fällt_in_die_Tasche()
    {
        Schritt("hit=0,1");
        string aus = Schritt("pocket=0,1");
        Assert.Equal(2, Körper().Length);
        Assert.Contains("sound: drop", aus);
    }

    [Fact]
    public void Taschen_nach_Größe_und_Spieler()
    {
        // The expected outcomes: a corner pocket leaves the unsplit ball, small pocket 4 leaves a
        // copy, a small pocket leaves the player ball, and a corner pocket sends the player ball
        // back to Tasche.startpos with a drop sound.
        Schritt("pocket=0,1");
        Assert.Equal(2, Körper().Length);
        Schritt("hit=0,1");
        Schritt("pocket=4,1");
        Assert.Equal(3, Körper().Length);
        Körper()[0].transform.position = new Vector3(0, 1, 0);
        Schritt("pocket=4,0");
        Assert.Equal(1f, Körper()[0].transform.position.y);
        Körper()[0].velocity = new Vector2(-2, 0);
        string aus = Schritt("pocket=0,0");
        Assert.Equal(Tasche.startpos, Körper()[0].transform.position);
        Assert.Contains("sound: drop", aus);
    }

    [Fact]
    public void Rundenende_speichert_den_lowscore()
    {
        Schritt("Fire1 hit=0,1");
        Schritt("pocket=0,1");
        // Once the first copy drops, the second copy becomes body 1, so the same word pockets it
        // and ends the round at one shot.
        string aus = Schritt("pocket=0,1");
        Assert.Contains("sound: won_highscore", aus);
        Assert.Equal("lowscore: 1", ss.label2.text);
        Beispiel.LadeSzene(1);
        Assert.Equal("lowscore: 1", ss.label2.text);
    }

    [Fact]
    public void Lowscore_bleibt_wenn_nicht_niedriger()
    {
        // A stored 0 is not beaten when no shot was taken, so only the plain won sound plays and 0
        // stays.
        PlayerPrefs.SetInt("lowscore", 0);
        Schritt("hit=0,1");
        Schritt("pocket=0,1");
        string aus = Schritt("pocket=0,1");
        Assert.DoesNotContain("won_highscore", aus);
        Assert.Contains("sound: won", aus);
        Assert.Equal(0, PlayerPrefs.GetInt("lowscore", 999));
    }

    [Fact]
    public void Tasten_am_Tisch()
    {
        bool voll = Screen.fullScreen;
        // F toggles full screen and hides the cursor, N returns to the title, and Escape quits.
        Schritt("F");
        Assert.NotEqual(voll, Screen.fullScreen);
        Assert.False(Cursor.visible);
        Schritt("N");
        Assert.Single(Object.FindObjectsOfType<TitelScript>());
        Beispiel.LadeSzene(1);
        Schritt("Escape");
        Assert.False(Application.isPlaying);
    }
}
