using UnityEngine;

/// <summary>
/// Added at runtime to a pigeon. It rises in two legs, follows street scrolling, flips randomly,
/// and destroys itself once above the screen.
/// </summary>
public class FlyingPigeon : MonoBehaviour
{
    private float _lerpTime = 1.2f;
    private float _secondLerpTime = 1.5f;

    private Vector3 _startPos; // saves the last position of the fly along position
    private Vector3 _firstPos;
    private Vector3 _secondPos;

    private Vector3 _startPosSave; // saves the last position of the fly along position
    private Vector3 _firstPosSave;
    private Vector3 _secondPosSave;

    private float _timeCount;

    private float t;

    private float _lastStreetPos; // saves the last position of the street

    private int _inc;

    //wing timer vars
    private float _randMod;
    private float _flipTimer; // time since last change state for the wings
    private float _flipTimerGoal; // time to change state

    private float _flipTimeMin; // time for wings to be moving in a certain direction
    private float _flipTimeMax = 2.0f; // time for wings to be moving in a certain direction

    private bool _secondRound; // flag for second time up

    private Animator _pigeonAnimator;

    // Use this for initialization
    void Start()
    {
        // These replace the field initialisers, so each leg lasts 20 s. Reset is a Unity editor
        // callback, so during play these Start values apply.
        _lerpTime = 20.0f;
        _secondLerpTime = 20.0f;
           
        SendMessage("Flight");
        _pigeonAnimator = GetComponent<Animator>();
        name = "PIGEON";
        transform.position = new Vector3(transform.position.x, transform.position.y, 90.0f);
        _startPos = transform.position;
        _startPosSave = _startPos;
        _randMod = UnityEngine.Random.Range(-1.5f, 1.5f);

        // Each leg rises half the screen height in pixels. A 1080-high screen gives 540 per leg.
        _firstPos = _startPos + new Vector3(0, Screen.height / 2.0f, 0.0f);
        _firstPosSave = _firstPos;
        _randMod = UnityEngine.Random.Range(-1.5f, 1.5f);

        _secondPos = _firstPos + new Vector3(0, Screen.height / 2.0f, 0.0f);
        _secondPosSave = _secondPos;

        // The parent's x is recorded so that later street movement can be followed.
        _lastStreetPos = transform.parent.transform.localPosition.x;

        _flipTimerGoal = UnityEngine.Random.Range(_flipTimeMin, _flipTimeMax);
    }

    // Update is called once per frame
    void Update()
    {
        _pigeonAnimator.SetTrigger("Fly");
        // update start value
        if (_lastStreetPos != transform.parent.transform.localPosition.x)
        {
            float temp = transform.parent.transform.localPosition.x - _lastStreetPos;

            // The path shifts by 1/13 of the street movement. If the street moves 26, the path
            // moves 2.
            _firstPos.x += (temp / 13);
            _secondPos.x += (temp / 13);
            _startPos.x += (temp / 13);

            _lastStreetPos = transform.parent.transform.localPosition.x;
        }

        _timeCount += Time.deltaTime;

        // transform silly pattern
        if (_inc == 0)
        {
            // determine x ratio to travel                   
            t = _timeCount / _lerpTime;
            // Ease-in. At halfway, t = 1 − cos(π/4) ≈ 0.29, so the climb starts slow.
            t = 1f - Mathf.Cos(t * Mathf.PI * 0.5f);

            transform.position = Vector3.Lerp(_startPos, _firstPos, t);

            if (_timeCount > _lerpTime)
            {
                _timeCount = 0.0f;
                _inc++;
            }
        }
        else if (_inc == 1)
        {
            // Linear second leg. Vector3.Lerp clamps t, so overshoot holds at _secondPos. After
            // both legs _inc is 2 and movement stops.
            t = (_timeCount / _secondLerpTime);

            transform.position = Vector3.Lerp(_firstPos, _secondPos, t);


            if (_timeCount > _secondLerpTime)
            {
                _timeCount = 0.0f;
                _inc++;
            }
        }

        // Leaving the top of the screen is the only way it removes itself.
        if (Camera.main.WorldToScreenPoint(transform.position).y > Screen.height)
        {
            Destroy(gameObject);
        }

        /////////////////////////////////////// flipping stuff
        _flipTimer += Time.deltaTime;

        if (_flipTimer > _flipTimerGoal)
        {
            _flipTimerGoal = UnityEngine.Random.Range(_flipTimeMin, _flipTimeMax);
            _flipTimer = 0;

            // Flipping 180° about y mirrors the sprite. The interval is random between 0 and 2 s,
            // since _flipTimeMin is 0.
            transform.Rotate(0, 180, 0);
        }
    }

    void Reset()
    {
        _startPos = transform.position;
        _startPosSave = _startPos;
        _randMod = UnityEngine.Random.Range(-1.5f, 1.5f);

        _firstPos = _startPos + new Vector3(0, 40, 0.0f);
        _firstPosSave = _firstPos;
        _randMod = UnityEngine.Random.Range(-1.5f, 1.5f);

        _secondPos = _firstPos + new Vector3(0, 40, 0.0f);
        _secondPosSave = _secondPos;

        _lastStreetPos = transform.parent.transform.localPosition.x;

        _inc = 0;
        _lerpTime = 2.0f;
        _secondLerpTime = 2.0f;
        _timeCount = 0.0f;
    }

    void OnBecameInvisible()
    {
    }
}
