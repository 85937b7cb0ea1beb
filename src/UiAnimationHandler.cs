/*
 * Animates a UI element with LeanTween each time it is enabled: after waitTime it either grows
 * from zero to full scale and then deactivates itself, or slides from startPosition to
 * endPosition; PlayReverseAnim slides it back to startPosition.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class UiAnimationHandler : MonoBehaviour
{
    public Vector3 startPosition;
    public Vector3 endPosition = Vector3.zero;
    public LeanTweenType movementType;
    public float waitTime = 0.5f;
    public float speed = 1;

    public bool isScaleObj = false;




    void OnEnable()
    {



        if (isScaleObj)
        {
            // Scale is reset to zero first so every enable replays the grow animation from
            // nothing.
            GetComponent<RectTransform>().localScale = Vector3.zero;
            StartCoroutine(StartAnim(waitTime));
            return;
        }

        transform.GetComponent<RectTransform>().localPosition = startPosition;
        StartCoroutine(StartAnim(waitTime));
    }


    public IEnumerator StartAnim(float time)
    {
        yield return new WaitForSeconds(waitTime);

        if (isScaleObj)
        {
            LeanTween.scale(GetComponent<RectTransform>(), new Vector3(1, 1, 1), speed).setEase(movementType); ;
            // Deactivation comes one second after the tween starts, counted apart from speed,
            // which sets the tween's duration.
            yield return new WaitForSeconds(1);
            gameObject.SetActive(false);
            yield break;
        }

        LeanTween.move(GetComponent<RectTransform>(), endPosition, speed).setEase(movementType);
    }




    public IEnumerator PlayReverseAnim(float timeToWait)
    {
        yield return new WaitForSeconds(timeToWait);
        LeanTween.move(GetComponent<RectTransform>(), startPosition, speed).setEase(movementType);
    }
}
