using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Toggles a truck's light overlay and top light sprite on click. Each frame it shows those two
/// images only while SlotObj is named "Treat Truck" or "Sweets Truck", and hides them for anything
/// else.
/// </summary>
public class BG_TruckLightFX : MonoBehaviour {

    public Image LightImage;
    public Image TopLights;
    public GameObject SlotObj;
    public Sprite TopLightsOn;
    public Sprite TopLightsOff;


    private bool _active;

	// Use this for initialization
	void Start () {
        LightImage.color = Color.clear;
    }
	
    public void HandleClick()
    {
        _active = !_active;
        AudioManager.Instance.PlaySFX(SFX.Light1,2.0f);
        if (_active)
        {
            
            LightImage.color = Color.white;
            TopLights.sprite = TopLightsOn;
        }
        else
        {
            LightImage.color = Color.clear;
            TopLights.sprite = TopLightsOff;
        }
    }

    void Update()
    {
        // With no SlotObj assigned, the images are left as they are.
        if (SlotObj)
        {
            if(SlotObj.name == "Treat Truck" || SlotObj.name == "Sweets Truck")
            {
                // Image.IsActive is false once the image is disabled, so this restores both images
                // and reapplies the current on/off state after another object had hidden them.
                if(!LightImage.IsActive())
                {
                    LightImage.enabled = true;
                    TopLights.enabled = true;
                    if (_active)
                    {

                        LightImage.color = Color.white;
                        TopLights.sprite = TopLightsOn;
                    }
                    else
                    {
                       LightImage.color = Color.clear;
                        TopLights.sprite = TopLightsOff;
                    }
                }
            }
            else
            {
                LightImage.enabled = false;
                TopLights.enabled = false;
            }
        }
    }

}
