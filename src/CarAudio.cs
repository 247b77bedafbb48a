/*
 * Singleton for the player car's sounds. Audio plays the looping drive clips and the one-shot
 * run-over clip. A2 plays the crash clip, so a crash is heard without replacing the engine loop.
 * Stop and Continue pause and resume Audio only.
 */
using UnityEngine;

public class CarAudio : MonoBehaviour
{

    /// <summary>
    /// The indices used are 0 normal speed, 1 speeding up, 2 run over and 3 crash.
    /// </summary>
    public AudioClip[] ClipS;
    public AudioSource Audio;
    public AudioSource A2;

    #region 
    static CarAudio _instance;
    public static CarAudio Instance
    {
        get { return _instance; }
    }
    // Use this for initialization
    void Awake()
    {
        _instance = this;
        // Replaces any Audio assigned in the Inspector with this object's source; A2 has to be
        // assigned in the Inspector.
        Audio = GetComponent<AudioSource>();
    }
    private void Start()
    {
        Debug.Log(transform.name);
    }

    #endregion

    #region 车辆音效
    //车辆常速行驶
    public void SpeedNormal()
    {
        Audio.loop = true;
        Audio.clip = ClipS[0];
        Audio.Play();
    }
    //车辆加速行驶
    public void SpeedUp()
    {
        Audio.loop = true;
        Audio.clip = ClipS[1];
        Audio.Play();
    }
    //车辆碾压
    public void CarDie()
    {
        Audio.loop = false;
        Audio.clip = ClipS[2];
        Audio.Play();
    }
    //车辆撞击
    public void CarCrash()
    {
        A2.loop = false;
        A2.clip = ClipS[3];
        A2.Play();
    }
    //车辆暂停音效
    public void Stop()
    {
        Audio.Pause();
    }
    //车辆继续音效
    public void Continue()
    {
        Audio.Play();
    }
    #endregion
}
