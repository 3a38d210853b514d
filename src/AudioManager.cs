/*
 * Plays named clips through this object's AudioSource: Play looks the name up in the
 * inspector-filled sounds array and swaps that clip in, unless the "SoundEffect" preference is 1.
 */
using UnityEngine;

[System.Serializable]
public class SoundInfo
{
    public string audioName;
    public AudioClip audioClip;
}

public class AudioManager : MonoBehaviour {

    public SoundInfo[] sounds;
    private int soundIndex;
    private AudioSource audioSource;

    // Use this for initialization
    void Start () {
	    audioSource = GetComponent<AudioSource>();
	}

    public void Play(string name) {
        if(PlayerPrefs.GetInt("SoundEffect") == 1) {
            return;
        }
        if (SoundFind(name)){
            audioSource.clip = sounds[soundIndex].audioClip;
            audioSource.Play();
        }
    }

    /// <summary>
    /// Scans the whole array without stopping early, so with duplicate names the last match wins;
    /// when nothing matches, soundIndex keeps its old value.
    /// </summary>
    bool SoundFind(string name) {
        bool boolFind = false;
        for(int i = 0; i < sounds.Length; i++) {
            if(sounds[i].audioName == name) {
                soundIndex = i;
                boolFind = true;
            }
        }
        return boolFind;
    }


}
