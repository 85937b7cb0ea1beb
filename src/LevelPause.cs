/*
 * Runs the pause panel. Enabling it sets the game state to Paused, loads the aim sensitivity into
 * the slider and label, and pops the box open; time freezes and AdsManager is notified only after
 * that tween ends. Slider changes save the sensitivity and apply it to the mouse look. Disabling
 * shrinks the box in unscaled time and then restores the time scale to 1.
 */
using UnityEngine;
using UnityEngine.UI;
using AdsManagerManual;
using lansaLor;

public class LevelPause : MonoBehaviour {
    public SmoothMouseLook mouseLook;

    public Slider SenSlider;
    public Text senTxt;
    public float currentSen;

    public RectTransform myBox;

    private void OnDisable()
    {
        // Unscaled time is required because the time scale is 0 while paused; a scaled tween would
        // not advance, and its callback would never restore time.
        LeanTween.scale(myBox.GetComponent<RectTransform>(), Vector3.zero, 0.5f).setEaseInBounce().setIgnoreTimeScale(true).setOnComplete(()=>{
            Time.timeScale = 1.0f;
        });
    }

    private void OnEnable()
    {
        myBox.GetComponent<RectTransform>().localScale = Vector3.zero;
        // This tween runs in scaled time, so it plays fully before its callback freezes time.
        LeanTween.scale(myBox.GetComponent<RectTransform>(), Vector3.one, 0.5f).setEaseInBounce().setOnComplete(()=>{
            Time.timeScale = 0.0f;
            AdsManager.Instance.OnLevelPaused();
        });

        mouseLook = FindObjectOfType<SmoothMouseLook>();

        // Sensitivity defaults to 3 when none has been saved.
        if (!PlayerPrefs.HasKey("SensAim")) {
            PlayerPrefs.SetFloat("SensAim", 3f);
        }
        currentSen = PlayerPrefs.GetFloat("SensAim");
        SenSlider.value = currentSen;
        // The format shows one decimal place; 3 shows "3.0" and 2.46 shows "2.5".
        senTxt.text = currentSen.ToString("0.0");

        GameManager.instance.gameState = GameState.Paused;
    } 

    /// <summary>
    /// Saves the new sensitivity, then updates the label and the mouse look found in OnEnable.
    /// </summary>
    public void updateSliderValue(float value){
        PlayerPrefs.SetFloat("SensAim", value);
        currentSen = PlayerPrefs.GetFloat("SensAim");
        senTxt.text = currentSen.ToString("0.0");
        mouseLook.setSens(currentSen);
    }
}
