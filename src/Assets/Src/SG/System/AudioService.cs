using Assets.Src.Core.Framework;
using FF.Worker;
using System.Collections.Generic;
using UnityEngine;

namespace Assets.Src.SG.System
{
    /// <summary>
    /// Plays each sound on an SGAudio of its own, named after its type, removed when it ends.
    /// </summary>
    class AudioService : Service
    {
        public static AudioService Ins { get; private set; }

        public SGAudio PlayAudio(SGAudioType type)
        {
            var audio = new GameObject(type.ToString()).AddComponent<SGAudio>();
            audio.Type = type;
            audio.GetComponent<AudioSource>().clip = Resources.Load<AudioClip>("audio/" + type);
            DoPlay(audio).RunAsJob();
            return audio;
        }

        private IEnumerator<Yieldable> DoPlay(SGAudio audio)
        {
            yield return audio.Play();
            Object.Destroy(audio.gameObject);
        }

        IEnumerator<Yieldable> Service.Start()
        {
            Ins = this;
            yield break;
        }

        void Service.Stop()
        {
        }
    }
}
