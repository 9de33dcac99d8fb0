using UnityEngine;

public class ObjectDeleter : MonoBehaviour
{
    //script that destroys an object.
    public bool destroyObjectWhenSoundEffectEnds;

    public void Start()
    {
        if (destroyObjectWhenSoundEffectEnds)
        {
            AudioSource audioSource = GetComponent<AudioSource>();

            // The object lives exactly as long as its clip, which requires an AudioSource with a
            // clip.
            Destroy(gameObject, audioSource.clip.length);
        }
    }

    //Destroys this object
    public void DestroyObject()
    {
        Destroy(gameObject);
    }

    //Deactivates this object.
    public void DeactivateObject()
    {
        gameObject.SetActive(false);
    }
}
