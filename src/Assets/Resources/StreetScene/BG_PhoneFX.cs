/*
 * Runs a phone gag on click: the object rocks on its z axis in bursts of swings with pauses
 * between them. A ring sound plays on the click and once more about 2.1 seconds later, and the
 * effect stops itself after several bursts. HandleClick starts it and reports an achievement
 * event, while Update advances the timers and rotation.
 */
using UnityEngine;

public class BG_PhoneFX : MonoBehaviour {

    private float _timerGoal = 0.1f;
    private int _shakeGoal = 6;
    private int _ringGoal = 3;
    private bool _activated;
    private bool _shookLeft;
    private float _timer;
    private int _shakeCount;
    private int _ringCount;
    private bool _shaking;
    private bool _ringPlayed;
    private float _genTimer;

    void Update()
    {
        if (_activated)
        {
            _genTimer += Time.deltaTime;
            _timer += Time.deltaTime;
            if (_timer > _timerGoal && _shaking)
            {
                if (_shookLeft)
                {
                    this.transform.eulerAngles = new Vector3(0, 0, -10);
                }
                else
                {
                    this.transform.eulerAngles = new Vector3(0, 0, 10);
                }
                _shookLeft = !_shookLeft;
                _timer = 0.0f;
                ++_shakeCount;
                // Six swings 0.1 s apart end a burst and level the object. The next burst starts
                // when _timer passes 0.5 s after the last swing.
                if (_shakeCount == _shakeGoal)
                {
                    _shaking = false;
                    _shakeCount = 0;
                    this.transform.eulerAngles = new Vector3(0, 0, 0);

                }
            }
            if (!_shaking && _timer > 0.5f)
            {
                ++_ringCount;
                _shaking = true;
            }
            if(_genTimer > 2.1f && !_ringPlayed)
            {
                AudioManager.Instance.PlaySFX(SFX.PhoneRinging1, 1.0f);
                _ringPlayed = true;
            }


        }
        // Each restarted burst bumps _ringCount, so the fourth restart (count 4 > 3) switches the
        // effect off before that burst runs.
        if (_ringCount > _ringGoal)
        {
            _activated = false;
            _ringCount = 0;
           
        }
    }

    public void HandleClick()
    {
        if (!_activated)
        {
            AchievementsView.Instance.AchievementEvent(AchievementType.PHONEFX_FOUND);
            _shaking = true;
            _activated = true;
            _ringPlayed = false;
            _genTimer = 0;
        }
        AudioManager.Instance.PlaySFX(SFX.PhoneRinging1, 1.0f);
    }
}
