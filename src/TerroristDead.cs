/*
 * Plays one randomly chosen clip from DeadSounds when spawned and destroys the object deadTime
 * seconds later.
 */
using UnityEngine;
public class TerroristDead : MonoBehaviour
{
    AudioSource Audios;
    public AudioClip[] DeadSounds;

    public float deadTime = 3f;

    // Use this for initialization
    void Start()
    {
        Audios = this.GetComponent<AudioSource>();
        Audios.PlayOneShot(DeadSounds[Random.Range(0, DeadSounds.Length)]);
        Destroy(this.gameObject, deadTime);
    }
}
