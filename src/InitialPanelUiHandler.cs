/*
 * Shows a level's description, reveals the close button two seconds after the panel is enabled,
 * and on closing starts the game through the controller before hiding itself.
 */
using UnityEngine;
using UnityEngine.UI;

public class InitialPanelUiHandler : MonoBehaviour
{
    public Text levelDescription;
    public GameObject closeBtn;
    void OnEnable()
    {
        Invoke("EnableCloseButton", 2);
    }


    void Update()
    {

    }

    public void SetInitialPanel(string levelDesc)
    {
        // Concatenating with string.Empty turns a null description into an empty string.
        levelDescription.text = string.Empty + levelDesc;
    }

    void EnableCloseButton()
    {
        closeBtn.SetActive(true);
    }

    public void ClosePanel()
    {
        if (GameController.instance)
        {
            GameController.instance.StartGame();
        }

        gameObject.SetActive(false);
    }
}
