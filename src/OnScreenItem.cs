/*
 * Shows a short popup message. When enabled, it grows from zero over 0.2 seconds and optionally
 * picks a random colour from the colors array. setItem sets the text and schedules destruction.
 */
using UnityEngine;
using UnityEngine.UI;

public class OnScreenItem : MonoBehaviour {
    public  Text Msg;
	
    public bool isRandomColor;
    public Color[] colors;

    private void OnEnable()
    {
        GetComponent<RectTransform>().localScale = Vector3.zero;
        LeanTween.scale(GetComponent<RectTransform>(),Vector3.one,0.2f).setEaseInBounce();
        if (isRandomColor)
        {
            // The integer overload of Random.Range excludes its maximum, so any index from 0 to
            // Length−1 can be picked.
            Msg.color = colors[UnityEngine.Random.Range(0, colors.Length)];
        }
    }

    private void OnDisable()
    {
		LeanTween.scale(GetComponent<RectTransform>(), Vector3.zero, 0.2f).setEaseInBounce();
    }

    public void setItem(string msg, float time){
        Msg.text = msg;
        // Destroys this component after the given number of seconds; the GameObject itself is not
        // passed to Destroy.
        Destroy(this,time);
    }
}
