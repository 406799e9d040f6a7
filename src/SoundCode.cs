/*
 * Plays music and effects through five AudioSources under System: one for music and four for
 * effects. Start finds the sources and fills static clip tables from the inspector arrays; after
 * that the static methods can be called from anywhere. Called before Start, they find the source
 * fields null. Counted effects rotate over three sources so up to three overlap, while uncounted
 * ones use the fourth source alone.
 */
using UnityEngine;

[System.Serializable]
public class SoundCode : MonoBehaviour{

    public AudioClip[] bgmClip = new AudioClip[8];
    public AudioClip[] seClip = new AudioClip[24];
    
    public static GameObject objectSoundBGM;
    public static GameObject objectSoundSE0;
    public static GameObject objectSoundSE1;
    public static GameObject objectSoundSE2;
    public static GameObject objectSoundSE3;
    
    //読み込んだ音楽.
    public static AudioClip[] audioClipBgm = new AudioClip[8];
    /// <summary>
    /// Indexed by the effect number given to playSE, so valid numbers are 0 to 31.
    /// </summary>
    public static AudioClip[] audioClipSe = new AudioClip[32];
    
    /// <summary>
    /// Holds -1 until playBGM runs and again after stopBGM; otherwise it is the last track number
    /// played.
    /// </summary>
    public static int bgm_index = -1;
    /// <summary>
    /// Picks which of SE0 to SE2 the next counted effect uses, cycling 0, 1, 2.
    /// </summary>
    public static int se_count;
    // Effect numbers: the cursor sound and the fanfare of the ending and of the gold.
    public const int CURSOR = 0;
    public const int ENDING = 3;
    //========================================================================
    public void Start(){
        objectSoundBGM = GameObject.Find("System/AudioBGM");
        objectSoundSE0 = GameObject.Find("System/AudioSE0");
        objectSoundSE1 = GameObject.Find("System/AudioSE1");
        objectSoundSE2 = GameObject.Find("System/AudioSE2");
        objectSoundSE3 = GameObject.Find("System/AudioSE3");
        
        // Only music slot 0 and effect slots 0 to 3 are filled here, each from the matching
        // inspector clip.
        audioClipBgm[0] = Instantiate(bgmClip[0]) as AudioClip;
        audioClipSe[0] = Instantiate(seClip[0]) as AudioClip;
        audioClipSe[1] = Instantiate(seClip[1]) as AudioClip;
        audioClipSe[2] = Instantiate(seClip[2]) as AudioClip;
        audioClipSe[3] = Instantiate(seClip[3]) as AudioClip;
    }
    //========================================================================
    public static void playBGM(int num, bool loop_flag){
        AudioSource audioSource = null;

        audioSource = (AudioSource)objectSoundBGM.GetComponent(typeof(AudioSource));
        // There is one music source, so a new call replaces the track that was playing.
        audioSource.clip = audioClipBgm[num];
        audioSource.loop = loop_flag;
        audioSource.Play();
        bgm_index = num;
    }
    //========================================================================
    public static void stopBGM(){
        AudioSource audioSource = null;

        audioSource = (AudioSource)objectSoundBGM.GetComponent(typeof(AudioSource));
        audioSource.Stop();
        bgm_index = -1;
    }
    //========================================================================
    public static int checkBGM(){
        return bgm_index;
    }
    //========================================================================
    public static void playSE(int num, bool count_use){
        bool YES = true;
        AudioSource audioSource = null;

        // Trace: with se_count 2, SE2 plays and se_count goes to 3, which wraps to 0, so the next
        // counted effect restarts SE0 and cuts off whatever it still played.
        if(YES == count_use){
            if(se_count == 0) audioSource = (AudioSource)objectSoundSE0.GetComponent(typeof(AudioSource));
            if(se_count == 1) audioSource = (AudioSource)objectSoundSE1.GetComponent(typeof(AudioSource));
            if(se_count == 2) audioSource = (AudioSource)objectSoundSE2.GetComponent(typeof(AudioSource));
            
            se_count++;
            if(se_count >= 3) se_count = 0;
        }else audioSource = (AudioSource)objectSoundSE3.GetComponent(typeof(AudioSource));
        
        audioSource.clip = audioClipSe[num];
        // Looping is forced off, so an effect plays once.
        audioSource.loop = false;
        audioSource.Play();
    }
    //========================================================================
    public static void stopSE(){
        AudioSource audioSource = null;
        
        // All four effect sources are stopped; se_count is left as it is, so rotation resumes from
        // the same source.
        audioSource = (AudioSource)objectSoundSE0.GetComponent(typeof(AudioSource));
        audioSource.Stop();
        
        audioSource = (AudioSource)objectSoundSE1.GetComponent(typeof(AudioSource));
        audioSource.Stop();
        
        audioSource = (AudioSource)objectSoundSE2.GetComponent(typeof(AudioSource));
        audioSource.Stop();
        
        audioSource = (AudioSource)objectSoundSE3.GetComponent(typeof(AudioSource));
        audioSource.Stop();
    }
    //========================================================================
    public static void setBGMVolume(float data){
        AudioSource audioSource = null;

        audioSource = (AudioSource)objectSoundBGM.GetComponent(typeof(AudioSource));
        audioSource.volume = data;
    }
    //========================================================================
    public static void setSEVolume(float data){
        AudioSource audioSource0 = null;
        AudioSource audioSource1 = null;
        AudioSource audioSource2 = null;
        AudioSource audioSource3 = null;
    
        audioSource0 = (AudioSource)objectSoundSE0.GetComponent(typeof(AudioSource));
        audioSource1 = (AudioSource)objectSoundSE1.GetComponent(typeof(AudioSource));
        audioSource2 = (AudioSource)objectSoundSE2.GetComponent(typeof(AudioSource));
        audioSource3 = (AudioSource)objectSoundSE3.GetComponent(typeof(AudioSource));
    
        // Counted and uncounted effects get one shared volume here.
        audioSource0.volume = data;
        audioSource1.volume = data;
        audioSource2.volume = data;
        audioSource3.volume = data;
    }
    //========================================================================
    public static void setBGMPitch(float data){
        AudioSource audioSource = null;

        audioSource = (AudioSource)objectSoundBGM.GetComponent(typeof(AudioSource));
        // Only the music source is affected, and the pitch stays for later tracks since playBGM
        // changes just clip and loop.
        audioSource.pitch = data;
    }
//**************************************************************************************
}
