using System.Collections.Generic;
using UnityEngine;


public class AudioManager : MonoBehaviour
{
    public static AudioManager Instance = null;

    [SerializeField]
    private Sound[] sound;
    [Header("Music Files Name")]
    public string Music_GameplayBGM;
    public string Music_LoseBGM;
    public string Music_WinBGM;
    public string Music_PlayerJump;
    public string Music_Coin;
    public string Music_EnemyHurt;

    private string soundName = string.Empty;
    private List<GameObject> ListSoundGO = new List<GameObject>();

    /// <summary>
    /// Only the first instance is kept, and any later copy destroys its whole GameObject.
    /// </summary>
    void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
        }
        else if (Instance != this)
        {
            Destroy(gameObject); //if Instance already exist and it's not this
        }
    }

    void Start()
    {
        //create sound isntance based on number of sound files we have
        for (int i = 0; i < sound.Length; ++i)
        {
            // The child is named after clipName, and StopGameplayBGM finds the music by this name,
            // so it must equal Music_GameplayBGM.
            GameObject _go = new GameObject(sound[i].clipName);
            _go.transform.SetParent(this.transform);
            sound[i].SetSource(_go.AddComponent<AudioSource>()); //grabbing the audio to each

            ListSoundGO.Add(_go);
        }
        PlaySound(SoundType.GameplayBGM); //static accessible through .Instance; first call; starting bgm
    }

    public void PlaySound(SoundType soundType) // Call with different script, picking sound
    {

        // If the type matches no branch, soundName keeps its last value and the previous sound
        // plays again.
        if (soundType == SoundType.GameplayBGM)
        {
            soundName = Music_GameplayBGM;
        }
        else if (soundType == SoundType.LoseBGM)
        {
            soundName = Music_LoseBGM;
        }
        else if (soundType == SoundType.WinBGM)
        {
            soundName = Music_WinBGM;
        }
        else if (soundType == SoundType.PlayerJump)
        {
            soundName = Music_PlayerJump;
        }
        else if (soundType == SoundType.Coin)
        {
            soundName = Music_Coin;
        }
        else if (soundType == SoundType.EnemyHurt)
        {
            soundName = Music_EnemyHurt;
        }

        // The first Sound with a matching clipName plays. If there is no match, nothing plays.
        for (int i =0; i < sound.Length; ++i)
        {
            if(sound[i].clipName == soundName) //chose the exact one
            {
                sound[i].Play();
                return;
            }
        }
    }
    public void StopGameplayBGM()
    {
        for (int i = 0; i < ListSoundGO.Count; ++i)
        {
            if (ListSoundGO[i].name == Music_GameplayBGM) //if the music we want, match up
            {
                // Volume and pitch are set to zero instead of stopping the source, and only the
                // first child with the matching name is affected.
                ListSoundGO[i].GetComponent<AudioSource>().volume = 0;
                ListSoundGO[i].GetComponent<AudioSource>().pitch = 0;
                return;
            }
        }
    }
}
