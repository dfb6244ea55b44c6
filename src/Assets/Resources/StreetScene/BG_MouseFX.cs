/*
 * Runs a mouse across the scene when clicked: the image appears, swaps between the first two
 * sprites of MouseSpriteList every 0.075 seconds, slides from StartNode's x to x 0 in one second,
 * turns around with squeak and scurry sounds, and slides back. When the return leg finishes, the
 * mouse is rotated back, hidden and made inactive until HandleClick is called again.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class BG_MouseFX : MonoBehaviour {

	public Image MouseImage;
    public List<Sprite> MouseSpriteList;

	public RectTransform StartNode;
	public RectTransform GoalNode;
	private float HEIGHT_MOD = 0.7f;
	private float _moveTimer;
	private float _moveTimerGoal = 1f;	
	private float localY;
	private bool _moveStep = true;
    private bool _active;

    private int _animIndex = 0;
    private float _animTimer;
    private float _animTimerGoal = 0.075f;

	// Use this for initialization
	void Start () {
        // MouseSpriteList needs at least two sprites, since Update alternates indices 0 and 1.
        MouseImage.sprite = MouseSpriteList[_animIndex];
        MouseImage.enabled = false;
        localY = transform.localPosition.y;
	}
	
	// Update is called once per frame
	void Update () {
		if (_active) {
            _animTimer += Time.deltaTime;
            if(_animTimer > _animTimerGoal)
            {
                if(_animIndex == 0)
                {
                    _animIndex = 1;
                }else
                {
                    _animIndex = 0;
                }
                MouseImage.sprite = MouseSpriteList[_animIndex];
                _animTimer = 0;
            }

			_moveTimer += Time.deltaTime;
			if (_moveStep) { 
				transform.localPosition = Vector3.Lerp (new Vector3 (StartNode.localPosition.x, localY, 0), 
					new Vector3 (0, localY, 0), _moveTimer);
			} else {
				transform.localPosition = Vector3.Lerp (new Vector3 (0, localY, 0), 
					new Vector3 (StartNode.localPosition.x, localY, 0), _moveTimer);

			}

			// Each leg ends when the timer passes one second; _moveStep true means the outbound
			// leg, so flipping it back to true marks a finished round trip.
			if (_moveTimer > _moveTimerGoal) {
				_moveTimer = 0;
				_moveStep = !_moveStep;
				if (_moveStep) {
                    transform.eulerAngles = Vector3.zero;
                    _active = false;
                    MouseImage.enabled = false;
				} else {
                    transform.eulerAngles = new Vector3(0, 180, 0);
                    AudioManager.Instance.PlaySFX(SFX.Mouse_Squeak, 1f);
                    AudioManager.Instance.PlaySFX(SFX.Mouse_Scurry, 20f);
				}
			}

		}
	}
	public void HandleClick()
	{
        Debug.Log("handle click - active = " + _active);
        // Repeated clicks while running only keep it visible; the sound plays just on the first.
        if (!_active)
        {
            AudioManager.Instance.PlaySFX(SFX.Mouse_Scurry, 20f);
        }
		_active = true;
        MouseImage.enabled = true;
	}
}
