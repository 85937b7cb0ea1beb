/*
 * Shows the level objective and reward text passed in by GameplayController. When enabled, it pops
 * the box open and rewires the close button. Closing calls GameController.StartGame if an instance
 * exists, then shrinks the box and deactivates the panel once the shrink ends.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class LevelObjective : MonoBehaviour {
    public Text _objectiveTxt;
    public Text _rewardTxt;
    public Button CloseBtn;
    public RectTransform myBox;

    public void setObjectivePanel(string obj, string reward, int levelNo){
        _objectiveTxt.text = obj;
		_rewardTxt.text = reward;        
    }

    

    private void OnDisable()
    {
        LeanTween.scale(myBox.GetComponent<RectTransform>(), Vector3.zero, 0.5f).setEaseInBounce();
    }

    private void OnEnable()
    {
        myBox.GetComponent<RectTransform>().localScale = Vector3.zero;
        LeanTween.scale(myBox.GetComponent<RectTransform>(), Vector3.one, 0.5f).setEaseInBounce();

        // Clearing listeners before adding one keeps a single handler across repeated enables, so
        // each click starts the game only once.
        CloseBtn.onClick.RemoveAllListeners();
        CloseBtn.onClick.AddListener(() => {
            ClosingPanel();
        });
    }

    void ClosingPanel()
    {
        if (GameController.instance)
        {
			GameController.instance.StartGame();
        }
        // Deactivation waits for the shrink tween to finish.
        LeanTween.scale(myBox.GetComponent<RectTransform>(), Vector3.zero, 0.5f).setEaseInBounce().setOnComplete(() => {
            gameObject.SetActive(false);
        });
        
    }

}
