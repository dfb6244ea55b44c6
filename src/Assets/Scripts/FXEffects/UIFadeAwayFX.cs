/*
 * Fades an image from white and a text from black to transparent over two seconds, then
 * deactivates the object; Set restarts the fade.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIFadeAwayFX : MonoBehaviour
{
    private float _timer;
    private float _timeToGoal = 2.0f;
    
    public Image ObjToFade;
    public Text TextToFade;

    Color32 Gone = new Color(255, 255, 255, 0);

    // Update is called once per frame
    void Update ()
    {
        Debug.Log("waffles");
        _timer += Time.deltaTime;

        float ratio = _timer / _timeToGoal;

        ObjToFade.color = Color32.Lerp(Color.white, Gone, ratio);
        TextToFade.color = Color32.Lerp(Color.black, Gone, ratio);

        if (_timer > _timeToGoal)
        {
            // Resetting before deactivation means a re-enabled object fades from the start.
            _timer = 0;
            gameObject.SetActive(false);
        }
    }

    public void Set()
    {
        _timer = 0; ;
    }
}
