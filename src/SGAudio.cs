/*
 * Wraps the required AudioSource as a playable sound with its own ID, group and type. Play marks
 * the instance busy and returns a job that loads the clip's audio data if needed, starts the
 * source and clears Playing only once the source reports it has stopped. Stop only halts the
 * source, and the job then ends on its own.
 */
using Assets.Src.Core.Framework;
using FF.Common;
using FF.Worker;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[RequireComponent(typeof(AudioSource))]
public class SGAudio : MonoBehaviour
{
    private int mID = IDs.NewID(typeof(SGAudio).Name);
    public int ID { get { return mID; } }
    public string Group { get; set; }
    [SerializeField]
    private AudioSource audioSource;
    public SGAudioType Type { get; set; }

    public bool Mute { get { return audioSource.mute; } set { audioSource.mute = value; } }

    private bool mPlaying;
    public bool Playing { get { return mPlaying; } }

    private void Awake()
    {
        // With no prefab to wire it, the AudioSource is the one that RequireComponent adds.
        if (!audioSource) audioSource = GetComponent<AudioSource>();
    }

    public Yieldable Play()
    {
        // A second Play while the first job still runs throws rather than restarting the clip.
        if (mPlaying)
            throw new Exception("不能重复播放!");
        mPlaying = true;
        return DoPlay().RunAsJob();
    }

    public void Stop()
    {
        if (audioSource.isPlaying)
        {
            audioSource.Stop();
        }
    }

    private IEnumerator<Yieldable> DoPlay()
    {
        if (audioSource.clip.loadState != AudioDataLoadState.Loaded)
        {
            audioSource.clip.LoadAudioData();
            yield return Jobs.Wait(()=> { return audioSource.clip.loadState == AudioDataLoadState.Loaded; });
        }
        audioSource.Play();
        yield return Jobs.Wait(() => { return !audioSource.isPlaying; });
        mPlaying = false;
    }

}
