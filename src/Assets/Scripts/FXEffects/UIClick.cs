/*
 * Gives a button a press pop: each click sets its scale to "to", then a coroutine restores "from"
 * after three fixed timesteps.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class UIClick : MonoBehaviour
{
    public Vector3 from = Vector3.one;
    public Vector3 to = Vector3.one * 0.3f;

    void Start()
    {
        GetComponent<Button>().onClick.AddListener(OnClick);
        GetComponent<RectTransform>().localScale = from;
    }
    
    void OnClick()
    {
        StartCoroutine(Scaling());
        Debug.Log("onclick");
    }

    IEnumerator Scaling()
    {
        GetComponent<RectTransform>().localScale = to;
        // Waits three fixed-step durations of scaled time, e.g. 0.06 s at a 0.02 s step.
        yield return new WaitForSeconds(Time.fixedDeltaTime*3);
        GetComponent<RectTransform>().localScale = from;
    }
}
