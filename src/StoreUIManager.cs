using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Store panel: one submenu shown at a time, and the cash saved under "TotalCash".
/// </summary>
public class StoreUIManager : MonoBehaviour
{
    public string currentSubmenu = "Categories";
    public GameObject[] Submenus;
    public Text CashTxt;

    public void OpenSubmenu(string Name)
    {
        currentSubmenu = Name;
        foreach (GameObject item in Submenus)
        {
            item.SetActive(item.name == Name);
        }
    }

    public void UpdateUISettings()
    {
        CashTxt.text = PlayerPrefs.GetInt("TotalCash").ToString();
    }

    public void UpdateCash(int amount)
    {
        PlayerPrefs.SetInt("TotalCash", PlayerPrefs.GetInt("TotalCash") + amount);
        UpdateUISettings();
    }
}
