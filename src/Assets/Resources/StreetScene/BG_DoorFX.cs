/*
 * Shows an open-door image over a background door pin when the door is knocked twice within half a
 * second, and closes it again after 0.75 seconds. ActivateEffect counts knocks, opens the door
 * through ToggleDoor and picks a sound and an achievement event from the player's time of day.
 * Update keeps the image on the pin, expires the knock count and closes an open door once its
 * timer runs out. Start needs StreetManagerView's player stats and destroys the object unless
 * ForAndroid is set.
 */
using UnityEngine;
using UnityEngine.UI;

public class BG_DoorFX : MonoBehaviour {

    private bool _doorOpened; 

    public Sprite DoorOpen_Day;
    public Sprite DoorOpen_Night;
    public Sprite DoorOpen_SS;

    public Image DoorImage;
    public RectTransform DoorPin;

    private RectTransform _rectTransform;

    public bool ForAndroid = false;

    private PlayerStatsFile _ps;

    private int _knockCount;
    private float _knockResetTimer;
    private float _OpenTimer;
    //Knock 2x to trigger

    // Use this for initialization
    void Start () {
        _rectTransform = GetComponent<RectTransform>();
        _doorOpened = false;
        DoorImage.enabled = false;
        _ps = StreetManagerView.Instance.GetPlayerStats();
        if (!ForAndroid)
        {
            // Destroy takes effect at the end of the frame, so the scaling below still runs.
            Destroy(gameObject);
        }
        Vector2 size = _rectTransform.sizeDelta;
        // Scales the width by Screen.width divided by StreetManagerView.ANDROID_WIDTH; the height
        // stays as set.
        size.x *= Screen.width / StreetManagerView.ANDROID_WIDTH;
        _rectTransform.sizeDelta = size;
    }
	
	// Update is called once per frame
	void Update () {
        _rectTransform.position = DoorPin.position;
        if (_knockResetTimer > 0)
        {
            _knockResetTimer -= Time.deltaTime;
        }
        else
        {
            _knockCount = 0;
        }
        if (_OpenTimer > 0)
        {
            _OpenTimer -= Time.deltaTime;
        }
        else
        {
            // Example: knocks at 0.0s and 0.3s open the door; at 1.05s the 0.75s timer has run out
            // and this closes it, by which time the 0.5s knock window has also expired, so the
            // count is back to zero.
            if (_doorOpened)
            {
                ToggleDoor();
                }
        }

    }

    public void ActivateEffect()
    {
        if (!_doorOpened)
        {
            _knockCount++;
            _knockResetTimer = 0.5f;
            if (_knockCount > 1)
            {
                ToggleDoor();
                if (_ps.Time == DayTime.NIGHT || _ps.Time == DayTime.DAWN)
                { 
                    AudioManager.Instance.PlaySFX(SFX.SpookyNoise1, 1f);
                    AchievementsView.Instance.AchievementEvent(AchievementType.FXSPOOKY_DOOR);
                }
                else
                { 
                    AudioManager.Instance.PlaySFX(SFX.Creak1, 3f); 
                    AchievementsView.Instance.AchievementEvent(AchievementType.DOORFX_FOUND);

                }
            }
        }
    }

    private void ToggleDoor()
    {
        // Opening and closing both restart the 0.75 second timer; only the opened state leaves the
        // image visible.
        _doorOpened = !_doorOpened;
        _OpenTimer = 0.75f;

        if (_ps.Time == DayTime.DAY || _ps.Time == DayTime.MORNING)
        {
            DoorImage.sprite = DoorOpen_Day;
        }
        else if (_ps.Time == DayTime.NIGHT || _ps.Time == DayTime.DAWN)
        {
            DoorImage.sprite = DoorOpen_Night;
        }
        else if (_ps.Time == DayTime.DUSK || _ps.Time == DayTime.DAWN)
        {
            DoorImage.sprite = DoorOpen_SS;
        }
        DoorImage.enabled = _doorOpened;
    }


}
