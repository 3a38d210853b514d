/*
 * Selects one of three steering modes for the car controller: each public handler sets the tilt
 * and steering-wheel flags, stores the mode id under WhichCarControlSelect (0 buttons, 1 tilt, 2
 * wheel), enables the controller and destroys this object.
 */
using UnityEngine;

public class CarControlSettings : MonoBehaviour
{
    public RCCCarControllerV2 carControllerObj;
    UIManager uiManager;
    // Start is called before the first frame update
    void Start()
    {
        uiManager = FindObjectOfType<UIManager>();
    }

    public void ButtonsControl()
    {
        SetValues(false, false);
        PlayerPrefs.SetInt("WhichCarControlSelect", 0);
    }

    public void SteeringControl()
    {
        SetValues(false, true);
        PlayerPrefs.SetInt("WhichCarControlSelect", 2);
    }

    public void TiltControl()
    {
        SetValues(true, false);
        PlayerPrefs.SetInt("WhichCarControlSelect", 1);
    }

    void SetValues(bool tilt, bool steering)
    {
        carControllerObj.useAccelerometerForSteer = tilt;
        carControllerObj.steeringWheelControl = steering;
        carControllerObj.enabled = true;
        // Unity runs Destroy after the current frame, so the caller's PlayerPrefs write after
        // SetValues still happens.
        Destroy(this.gameObject);
    }
}
