using UnityEngine;

/// <summary>
/// Holds the main menu's panels and back buttons so the menu controllers can switch between them.
/// </summary>
public class UIHandler : MonoBehaviour
{
    public GameObject mainMenuPanel;
    public GameObject missionSelectionPanel;
    public GameObject vehicleSelectionPanel;
    public GameObject missileScreenUI;

    public GameObject backSpin;
    public GameObject backExitBtn;
    public GameObject backMissionSelectionBtn;
    public GameObject backVehicleScreenBtn;
    public GameObject backMissileScreenBtn;
}
