/*
 * Plays the game's music and sound effects from one persistent object, checking the music or sound
 * setting in Game_Controller's ref_Constants before each sound. Awake keeps the first instance
 * alive across scene loads and registers it with Game_Controller, and any later copy destroys
 * itself. Music methods swap the clip on the object's AudioSource and restart it. Effects use
 * PlayOneShot, and the two voice-over arrays are stepped through in order.
 */
using UnityEngine;

public class Sound_Controller : MonoBehaviour {
    [HideInInspector]
    public AudioSource ref_AudioSourceBG;
    public AudioClip gamePlaySound;
    public AudioClip mainMenuSound;
    public AudioSource ref_audioSource_voiceOvers;


    public AudioClip ButtonSound;
    public AudioClip ref_bombPlanted;
    public AudioClip ref_bombDefused;
    public AudioClip ref_terrorsitWin;

    public AudioClip [] VoiceOvers;
    public AudioClip [] DeathVoiceOvers;

    public AudioClip gameComplete, gameFailed;


    AudioSource ref_audio;

    static private Sound_Controller _instance;


    void Awake(){
        // Both fields get the same AudioSource component, so the clip set through ref_audio is the
        // one ref_AudioSourceBG plays.
        ref_AudioSourceBG = GetComponent<AudioSource>();
        ref_audio = GetComponent<AudioSource>();
        // The first instance to wake is kept and registered; a duplicate from a reloaded scene is
        // destroyed so only one set of music plays.
        if (!_instance) {
            _instance = this;
            Singleton<Game_Controller>.Instance.ref_soundController=_instance;
            DontDestroyOnLoad(gameObject);
        } else {
            Destroy(gameObject);
        }
    }

    void Start () {
    }
	
    public void Play_backGroundMusic(){
        // With music off, nothing changes here, so any clip already playing keeps playing.
        if(Singleton<Game_Controller>.Instance.ref_Constants._Get_Music_Status()){
            ref_audio.clip=mainMenuSound;
            ref_AudioSourceBG.Play();
        }
    }
    public void Play_gamePlayMusic(){
        if(Singleton<Game_Controller>.Instance.ref_Constants._Get_Music_Status()){
            ref_audio.clip=gamePlaySound;
            ref_AudioSourceBG.Play();
        }
    }

    /// <summary>
    /// Index of the next VoiceOvers clip, wrapping to 0 after the last: with 3 clips, calls play 0,
    /// 1, 2, 0.
    /// </summary>
    int voiceIndex;
    public void playVoiceOvers(){
        if(Singleton<Game_Controller>.Instance.ref_Constants!=null && Singleton<Game_Controller>.Instance.ref_Constants._Get_Sound_Status()){
            // Voice-overs use their own AudioSource, so they don't share the effects source.
            ref_audioSource_voiceOvers.PlayOneShot(VoiceOvers[voiceIndex]);
            voiceIndex++;
            if(voiceIndex>=VoiceOvers.Length){
                voiceIndex=0;
            }
        }
    }
    /// <summary>
    /// Kept separate from voiceIndex so death lines cycle independently.
    /// </summary>
    int death_voiceIndex;
    public void playDeathVoice(){
        if(Singleton<Game_Controller>.Instance.ref_Constants!=null && Singleton<Game_Controller>.Instance.ref_Constants._Get_Sound_Status()){
            ref_audio.PlayOneShot(DeathVoiceOvers[death_voiceIndex]);
            death_voiceIndex++;
            if(death_voiceIndex>=DeathVoiceOvers.Length){
                death_voiceIndex=0;
            }
        }
    }
    public void playGameComplete(){
        if(Singleton<Game_Controller>.Instance.ref_Constants!=null && Singleton<Game_Controller>.Instance.ref_Constants._Get_Sound_Status()){
            ref_audio.PlayOneShot(gameComplete);
        }
    }
    public void playGameFailed(){
        if(Singleton<Game_Controller>.Instance.ref_Constants!=null && Singleton<Game_Controller>.Instance.ref_Constants._Get_Sound_Status()){
            ref_audio.PlayOneShot(gameFailed);
        }
    }

    public void _BtnSound() {
        if(Singleton<Game_Controller>.Instance.ref_Constants!=null && Singleton<Game_Controller>.Instance.ref_Constants._Get_Sound_Status()){
            // PlayOneShot layers the effect over the current music without replacing its clip.
            ref_audio.PlayOneShot(ButtonSound);
        }
    }
    public void ref_bomb_Planted() {
        if(Singleton<Game_Controller>.Instance.ref_Constants!=null && Singleton<Game_Controller>.Instance.ref_Constants._Get_Sound_Status()){
            ref_audio.PlayOneShot(ref_bombPlanted);
        }
    }
    public void ref_bomb_Difused() {
        if(Singleton<Game_Controller>.Instance.ref_Constants!=null && Singleton<Game_Controller>.Instance.ref_Constants._Get_Sound_Status()){
            ref_audio.PlayOneShot(ref_bombDefused);
        }
    }
    public void ref_terrorist_Wins() {
        if(Singleton<Game_Controller>.Instance.ref_Constants!=null && Singleton<Game_Controller>.Instance.ref_Constants._Get_Sound_Status()){
            ref_audio.PlayOneShot(ref_terrorsitWin);
        }
    }
}
