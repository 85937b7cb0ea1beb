/*
 * Passes its stored time-scale value to the bullet effect when GoSpeedy is called.
 */
using UnityEngine;

public class SlomoCamera : MonoBehaviour {

    public RealisticBulletEffect effect;
    public float timeScaleOfspeedy = 0.5f;

    public void GoSpeedy()
    {
        effect.SpeedUPBoy(timeScaleOfspeedy);
    }

}
