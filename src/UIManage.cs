using UnityEngine;

public class UiManage : MonoBehaviour {
    public GameObject cam;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
    /// <summary>
    /// Neither rotation handler takes any action; cam is only stored.
    /// </summary>
    public void OnRotateDown() {
    }
    public void OnRotateUP() {
    }
}
