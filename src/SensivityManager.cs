/*
 * Copies a UI slider's value into the third-person camera's horizontal mouse sensitivity and its
 * label, at Start and on each ValueChangeCheck call, printing the sensitivity before and after.
 */
using UnityEngine;
using UnityEngine.UI;
public class SensivityManager : MonoBehaviour
{
    // Resets the camera mouse sensitivity
    [SerializeField]
    private Slider SensivitySlider;

    [SerializeField]
    private Text SensivityText;

    public vThirdPersonCamera VTPcamera;
    private void Awake()
    {
    }

    private void Start()
    {
        // Applies the slider's starting value, so the camera matches the slider before any user
        // change.
        ValueChangeCheck();
    }

    // Value changer for slider
    public void ValueChangeCheck()
    {
        print(VTPcamera.currentState.xMouseSensitivity);

        VTPcamera.currentState.xMouseSensitivity = SensivitySlider.value;
        SensivityText.text = SensivitySlider.value.ToString();
        print(VTPcamera.currentState.xMouseSensitivity);
    }
   
}
