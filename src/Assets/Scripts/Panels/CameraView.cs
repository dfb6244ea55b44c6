/*
 * UI view whose TakePicture asks StreetManagerView to deactivate the camera, passing true.
 */
using dranevel.UI;

public class CameraView : UIView
{
	public CameraView()
	{

	}

	public void TakePicture(){
		StreetManagerView.Instance.DeactivateCamera(true);
    }
}
