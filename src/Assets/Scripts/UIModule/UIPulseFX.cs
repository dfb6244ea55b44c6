/*
 * Pulses a UI element's scale between one and Scale, growing and then shrinking, with optional
 * smoothstep, smootherstep or squared easing. Each Update copies the public IsActive flag. The
 * timer advances only while Loop is set or fewer than two half-cycles have run, so a non-looping
 * pulse grows once and shrinks once. Activate toggles the pulse: when idle it restarts it, and
 * when running it calls Disable, which resets the scale to one.
 */
using UnityEngine;

public class UIPulseFX : MonoBehaviour
{
    public float Timer = 1f;
    public float Scale = 1f;
    public bool SmoothStep = true;
    public bool Loop;
    public bool ActiveAtStart;
    public bool IsActive;
    public bool SmootherStep;
    public bool Exponential;
    private bool _isActive;
    private Vector3 _startScale;
    private Vector3 _goalScale;
    private float _timer;
    private float _timerCap;
    private bool _growing;
    private int _count;

    void Awake()
    {
        _growing = true;
        _isActive = ActiveAtStart;
        _timerCap = this.Timer;
        _timer = 0;

        _startScale = new Vector3(1, 1, 1);
        _goalScale = _startScale * this.Scale;
    }

    // Update is called once per frame
    void Update()
    {
        _timerCap = this.Timer;
        _isActive = IsActive;
        if (_isActive)
        {
            // Once two half-cycles have run without Loop, the timer stays at zero, t stays 0 and
            // the scale rests at one.
            if ((Loop && _isActive || _count < 2) && _isActive) {
                _timer += Time.deltaTime;
            }
            
            float t = _timer / _timerCap;
           
            // The easing flags are checked in this order, so SmoothStep, which is on by default,
            // wins over the other two.
            if(SmoothStep)
            {
                t = t * t * (3f - 2f * t);
            }
            else if(SmootherStep)
            {
                t = t * t * t * ((t * (6f * t - 15f)) + 10);
            }
            else if (Exponential)
            {
                t *= t;
            }

            if (_growing)
            {
                transform.localScale = Vector3.Lerp(_startScale, _goalScale, t);
            }
            else
            {
               transform.localScale = Vector3.Lerp(_goalScale, _startScale, t);
            }

            if (_timer > _timerCap)
            {
                _growing = !_growing;
                _timer = 0;
                _count++;
            }

        }
    }

    public void Activate()
    {
        if(IsActive)
        {
            Disable();
        }
        else if(!IsActive)
        {
            // Rebuilt from Scale here, so a changed Scale takes effect on the next pulse.
            _goalScale = _startScale * this.Scale;
            IsActive = true;
            _count = 0;
        }
    }

    public void Disable()
    {
        IsActive = false;
        transform.localScale = new Vector3(1f, 1f, 1f);
    }
}
