/*
 * Plays a short squash-and-stretch on the flower when clicked: over 0.15 seconds the scale moves
 * to x 0.5, y 1.4, over the next 0.15 seconds it returns to 1, then the scale is restored to its
 * starting value and the flower waits for the next click.
 */
using UnityEngine;
using UnityEngine.UI;

public class BG_FlowerFX : MonoBehaviour {

	public Sprite DayTimeFlower;
	public Sprite NightTimeFlower;
	public Sprite SSFlower;

	public Image FlowerImage;

	private Vector3 _startScale;
	private Vector3 _modScale;
	private float _xScaleMod = 1f;
	private float _yScaleMod = 1f;
	private float _timer = 0f;
	private float _timerGoal = 0.15f;
	private int _step = 0;
	private bool _activate = false;
	// Use this for initialization
	void Start () {
		_startScale = transform.localScale;
		_modScale = _startScale;
	}
	
	// Update is called once per frame
	void Update () {
		if (_activate) {
			_timer += Time.deltaTime;
			// Mathf.Lerp clamps its fraction to 0..1, so a frame that overshoots 0.15s lands
			// exactly on the end value.
			if (_step == 0) {
				_xScaleMod = Mathf.Lerp (1f, 0.5f, _timer / _timerGoal); 
				_yScaleMod = Mathf.Lerp (1, 1.4f, _timer / _timerGoal);
				transform.localScale = _modScale;
				_modScale.x = _xScaleMod;
				_modScale.y = _yScaleMod;
				if (_timer > _timerGoal) {
					_timer = 0;
					_step = 1;
				}
			} else if (_step == 1) {
				_xScaleMod = Mathf.Lerp (0.5f, 1, _timer / _timerGoal); 
				_yScaleMod = Mathf.Lerp (1.4f, 1f, _timer / _timerGoal);
				_modScale.x = _xScaleMod;
				_modScale.y = _yScaleMod;
				transform.localScale = _modScale;
				if (_timer > _timerGoal) {
					_timer = 0;
					_step = 2;
				}
			} else {
				_timer = 0;
				_step = 0;
				_activate = false;
				transform.localScale = _startScale;
			}
		}
	}
	public void HandleMouseClick()
	{
		_activate = true;
	}
}
