/*
 * Switches in-game panels and updates on-screen values on request from other code; SetGameUi reads
 * the current level's type from the controller's LevelMeta to pick which task panel to show.
 */
using UnityEngine;
using UnityEngine.UI;

public class UiController : MonoBehaviour
{
    public GameObject gameUpPanel;
    public GameObject initialPanel;
    public GameObject levelTaskPanel;
    public GameObject leveltaskByTaskPanel;
    public Image playerHealthBar;
    public GameObject headShotObj;
    public GameObject headShotParent;
    public Text taskByTaskPanelText;

    void Start()
    {

    }

    public void LevelUp()
    {
        gameUpPanel.SetActive(true);
    }

    void ShowInitialPanel()
    {
        initialPanel.SetActive(true);
    }

    public void SetGameUi(bool isEnable)
    {
        // With no controller instance, neither task panel is shown.
        if (GameController.instance)
        {
            if (GameController.instance.levelMeta.levelType == LevelMeta.LevelType.LevelWithConditions)
            {
                levelTaskPanel.SetActive(true);
            }else if (GameController.instance.levelMeta.levelType == LevelMeta.LevelType.LevelTaskByTask)
            {
                leveltaskByTaskPanel.SetActive(true);
            }
        }
    }

    public void ShowHeadShotEffect()
    {
        // Each call creates a new copy under headShotParent, so repeated head shots stack separate
        // effect objects.
        GameObject copyHeadImageObj = Instantiate(headShotObj, headShotParent.transform);
        if (copyHeadImageObj.GetComponent<OnScreenItem>())
        {
            copyHeadImageObj.GetComponent<OnScreenItem>().setItem("Head Shot", 1);
        }
    }


    public void UpdateHealth(float amount)
    {
        // Unity clamps Image.fillAmount to 0 to 1, so amount is a fraction, such as 0.5 for half
        // health.
        playerHealthBar.fillAmount = amount;
    }

    public void LevelFail()
    {

    }

    public void Testing()
    {
        Application.LoadLevel("MainMenu");
    }

    public void SetTaskUI(string text)
    {
        // Prefixing string.Empty turns a null argument into an empty string.
        taskByTaskPanelText.text = string.Empty + text;
    }
}
