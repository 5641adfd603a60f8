/*
 * Runs a two-entry title menu. Pushing the vertical axis past ±0.5 selects entry 0 (up) or 1
 * (down) and redraws the text with brackets around the choice. Fire1 loads scene 1 for entry 0 and
 * quits otherwise.
 */
using UnityEngine;
using UnityEngine.UI;

public class TitelScript : MonoBehaviour
{

    public int ausgewählt = 0;
    public Text text;

    /// <summary>
    /// Small stick movements below this value leave the selection unchanged.
    /// </summary>
    const float ANALOG_TRESHOLD = 0.5f;

    private void stelldar()
    {
        string _text = "";
        // Any value other than 0 or 1 leaves the text empty.
        switch(ausgewählt)
        {
            case 0:
                _text = "[open]\npini";
                break;
            case 1:
                _text = "open\n[pini]";
                break;
        }

        text.text = _text;
    }


    void Start()
    {
        stelldar();
    }

    void Update()
    {
        if (Input.GetAxis("Vertical") > ANALOG_TRESHOLD)
        {
            ausgewählt = 0;
            stelldar();
        }

        if (Input.GetAxis("Vertical") < -ANALOG_TRESHOLD)
        {
            ausgewählt = 1;
            stelldar();
        }

        if (Input.GetButtonDown("Fire1"))
        {
            switch(ausgewählt)
            {
                case 0:
                    Application.LoadLevel(1);
                    break;
                // Any value except 0, including 1, quits.
                default:
                    Application.Quit();
                    break;
            }
        }
    }
}
