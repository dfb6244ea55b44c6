/*
 * Keeps two lamp post sprites in step with a manual on/off switch and the player's time of day.
 * When switched on they show LampOn; otherwise dusk and dawn show LampSS and other times show
 * LampOff. ToggleLights flips the switch, and Update re-applies the sprites only when the stored
 * time changes.
 */
using UnityEngine;
using UnityEngine.UI;

public class BG_SubwyLightFX : MonoBehaviour {

    public Image LampPost0;
    public Image LampPost1;

    public Sprite LampOn;
    public Sprite LampOff;
    public Sprite LampSS;
    private bool _lampToggle;
    private PlayerStatsFile _ps;
    /// <summary>
    /// Starts at the enum's default value, so the first Update re-applies the sprites unless the
    /// time already equals that value.
    /// </summary>
    private DayTime lastToggle;

    void Start()
    {
        _ps = StreetManagerView.Instance.GetPlayerStats();
        if (_ps.Time == DayTime.DUSK || _ps.Time == DayTime.DAWN)
        {
            LampPost0.sprite = LampSS;
            LampPost1.sprite = LampSS;
        }
    }

    void Update()
    {
        if (_ps.Time != lastToggle)
        {
            lastToggle = _ps.Time;
            if (_lampToggle)
            {
                LampPost0.sprite = LampOn;
                LampPost1.sprite = LampOn;
            }
            else
            {

                if (_ps.Time == DayTime.DUSK || _ps.Time == DayTime.DAWN)
                {
                    LampPost0.sprite = LampSS;
                    LampPost1.sprite = LampSS;
                }
                else
                {
                    LampPost0.sprite = LampOff;
                    LampPost1.sprite = LampOff;
                }
            }
        }
    }

    public void ToggleLights()
    {
        _lampToggle = !_lampToggle;
        // Recording the current time here keeps Update from redrawing over the sprites just set.
        lastToggle = _ps.Time;
        if (_lampToggle)
        {
            LampPost0.sprite = LampOn;
            LampPost1.sprite = LampOn;
            AudioManager.Instance.PlaySFX(SFX.Light1, 2.0f);
        }
        else
        {
            AudioManager.Instance.PlaySFX(SFX.Light1, 2.0f);
            if (_ps.Time == DayTime.DUSK || _ps.Time == DayTime.DAWN)
            {
                LampPost0.sprite = LampSS;
                LampPost1.sprite = LampSS;
            }
            else
            {
                LampPost0.sprite = LampOff;
                LampPost1.sprite = LampOff;
            }
        }
    }
}
