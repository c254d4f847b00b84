/*
 * Plays clips by name through the AudioSource on this object. Play checks the sound setting, then
 * SoundFind looks the name up in the inspector-filled sounds array and leaves its position in
 * soundIndex for Play to read.
 */
using UnityEngine;

public class AudioManager : MonoBehaviour {

    public SoundInfo[] sounds;
    private int soundIndex;
    AudioSource audioSource;

    void Start()
    {
        audioSource = GetComponent<AudioSource>();
    }

    /// <summary>
    /// Sound plays only when the settings' sound is on, which it is by default.
    /// </summary>
    public void Play(string name)
    {
        if(!Constants.isSoundOn())
            return;

        if (SoundFind(name))
        {
            audioSource.clip = sounds[soundIndex].audioClip;
            audioSource.Play();
        }
    }

    bool SoundFind(string name)
    {
        bool isFound = false;

        for (int i = 0; i < sounds.Length; i++)
        {
            if (sounds[i].audioName == name)
            {
                // The loop does not stop at a match, so with duplicate names the last entry wins;
                // with no match, soundIndex keeps its old value and false is returned.
                soundIndex = i;
                isFound = true;
            }
        }
        return isFound;
    }
}

[System.Serializable]
public class SoundInfo
{
    public string audioName;
    public AudioClip audioClip;
}
