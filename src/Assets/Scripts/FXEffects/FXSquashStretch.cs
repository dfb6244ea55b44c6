/*
 * Plays a short squash-and-stretch on the object's scale when triggered by a click on an empty
 * slot or by an item. Update runs two 0.15 s phases: width shrinks to half while height grows to
 * 1.4 times, then both return. A third step restores the stored start scale and stops the effect.
 */
using UnityEngine;

public class FXSquashStretch : MonoBehaviour {

    private Vector3 _startScale;
    private Vector3 _modScale;

    public bool Reverse;

    private float _xScaleMod = 1.0f;
    private float _yScaleMod = 1.0f;

    private float _timerGoal = 0.15f;
    private float _timer;

    private int _step;

    private bool _activate;

    StreetSlotElement _slot;

    // Use this for initialization
    void Start()
    {
        _startScale = transform.localScale;
        _modScale = _startScale;
        _slot = GetComponent<StreetSlotElement>();
    }

    // Update is called once per frame
    void Update() {

        if (_activate == true)
        {
            _timer += Time.deltaTime;
            if(_step == 0)
            {
                _xScaleMod = Mathf.Lerp(1.0f, 0.5f, _timer / _timerGoal);
                _yScaleMod = Mathf.Lerp(1.0f, 1.4f, _timer / _timerGoal);

                _modScale.x = _startScale.x * _xScaleMod;
                // Height is built from the absolute start Y so that Reverse alone decides whether
                // the object is flipped; the stretch acts on its size.
                _modScale.y = Mathf.Abs(_startScale.y) * _yScaleMod;
                
                if (Reverse)
                    _modScale.y *= -1.0f;

                transform.localScale = _modScale;

                // A phase ends once the timer passes 0.15 s. Its last frame can use a ratio just
                // over 1, which Mathf.Lerp clamps to the end value.
                if (_timer > _timerGoal)
                {
                    _timer = 0;
                    _step = 1;
                }
            }
            else if(_step == 1)
            {
                _xScaleMod = Mathf.Lerp(0.5f, 1.0f, _timer / _timerGoal);
                _yScaleMod = Mathf.Lerp(1.4f, 1.0f, _timer / _timerGoal);

                _modScale.x = _startScale.x * _xScaleMod;
                _modScale.y = Mathf.Abs(_startScale.y) * _yScaleMod;

                if (Reverse)
                    _modScale.y *= -1.0f;

                transform.localScale = _modScale;

                if (_timer > _timerGoal)
                {
                    _timer = 0;
                    _step = 2;
                }
            }
            else
            {
                _timer = 0;
                _step = 0;
                _activate = false;
                transform.localScale = _startScale;
            }
        }
	}

    /// <summary>
    /// Starts the effect only when the slot found in Start holds no person, and reports whether it
    /// started.
    /// </summary>
    public bool HandleMouseClick()
    {
        if(_slot.HasAPerson() == false)
        {
            _activate = true;
            return true;
        }

        return false;
    }

    public void ActivateFromItem()
    {
        _activate = true;
    }
}
