/*
 * Logs the horizontal distance between where the left button was last pressed and the current
 * mouse position whenever OnDrag runs.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class DraggablePanel : MonoBehaviour {
    Vector3 regPos = Vector3.zero;

    void Update()
    {
        if (Input.GetMouseButtonDown(0))
        {
            regPos = new Vector2(Input.mousePosition.x, 0);
        }
    }


    public void OnDrag()
    {
        Debug.Log(Vector2.Distance(regPos, new Vector2(Input.mousePosition.x, 0)));
    }
}
