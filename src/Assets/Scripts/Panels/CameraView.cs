using dranevel.UI;
using dranevel.Persistence;

public class CameraView : UIView
{
	public CameraView()
	{

	}

	public void TakePicture(){
		StreetManagerView.Instance.DeactivateCamera(true);
    }
}
