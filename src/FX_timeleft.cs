using UnityEngine;

public class FX_timeleft : MonoBehaviour
{
    public byte timeleft_in_eigths = 4;
    public AudioSource audio;
    public bool audio_more_var;

    // Start is called before the first frame update
    void Start()
    {
        // Lifetime is counted in eighths of a second; the default 4 gives half a second.
        Destroy(gameObject, timeleft_in_eigths / 8f);
        // A small random shift in pitch keeps repeated sounds from matching exactly.
        if(audio != null) audio.pitch += !audio_more_var ? Random.Range(-0.05f, 0.05f) : Random.Range(-0.15f, 0.15f);
    }
}
