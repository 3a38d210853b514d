using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Top bar: shows the stored cash and opens the store.
/// </summary>
public class TopBarUI : MonoBehaviour
{
    public Text totalCash_txt;
    public GameObject storePanel;

    void Start()
    {
        TotalCashUI();
    }

    public void TotalCashUI()
    {
        totalCash_txt.text = Constants.GetTotalCash().ToString();
    }

    public void StoreBtnPressed()
    {
        storePanel.SetActive(true);
    }
}
