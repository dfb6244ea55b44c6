using UnityEngine;

public class PawStamp : MonoBehaviour {
	
    public Canvas PawCanvas;

    /// <summary>
    /// Shakes the camera, then stops this canvas overriding its inherited sorting order.
    /// </summary>
    public void ShakeCameraAfterPawStamp()
    {
        CameraShake.Instance.Activate();
        PawCanvas.overrideSorting = false;
    }
}
