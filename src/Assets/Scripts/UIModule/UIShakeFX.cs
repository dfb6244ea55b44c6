/*
 * Wobbles an object's z rotation between its starting angle and ten degrees above it, or below it
 * when Reverse is set, for five linear half-swings, then snaps back to the start. HandleMouseClick
 * starts the wobble only when the StreetSlotElement on the same object reports no person, and it
 * tells the caller whether the wobble started. ActivateFromItem starts it unconditionally.
 */
using UnityEngine;

public class UIShakeFX : MonoBehaviour
{
    //position of where it needs to start
    private Vector3 _startAngle;
    //where it needs to end
    private Vector3 _posAngle;

    //Timer for following frames
    private float _timer;
    private float _timerCap = 1f;
    private bool _growing;
    private bool _active;
    private int _count;
    public bool Reverse;

    private StreetSlotElement _slot;

    // Start is called before the first frame update
    void Start()
    {
        _startAngle = transform.rotation.eulerAngles;
        // Fetched once here and read by HandleMouseClick.
        _slot = GetComponent<StreetSlotElement>();

        _posAngle = _startAngle;

        if(!Reverse)
        { 
            _posAngle.z += 10f;
        }
        else
        {
            _posAngle.z -= 10f;
        }
    }

    // Update is called once per frame
    void Update()
    {
        if(_active)
        { 
            if(_count < 5)
            { 
                // Time runs ten times faster against a cap of one, so each half-swing takes about
                // 0.1 s and five take about half a second.
                _timer += Time.deltaTime * 10f;
            }
            else
            {
                _active = false;
                // Restores the exact starting angle, whichever endpoint the last swing reached.
                transform.eulerAngles = _startAngle;
                return;
            }

            float p = _timer / _timerCap;

            Vector3 predict = Vector3.zero;
            if (_growing)
            {
                predict = Vector3.Lerp(_startAngle, _posAngle, p);
            }
            else
            {
                predict = Vector3.Lerp(_posAngle, _startAngle, p);
            }

            transform.eulerAngles = predict;
            if (_timer > _timerCap)
            {
                _growing = !_growing;
                _timer = 0;
                _count++;
            }
        }
    }

    public bool HandleMouseClick()
    {
        if(!_slot.HasAPerson())
        { 
            _count = 0;
            _active = true;
            return true;
        }

        return false;
    }

    public void ActivateFromItem()
    {
        _count = 0;
        _active = true;
    }
}
