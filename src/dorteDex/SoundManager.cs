/*
 * Plays clips on three separate sources, one per channel, picking each clip by index; Instance
 * points at the manager that woke last.
 */
using UnityEngine;

namespace dorteDex
{
    public class SoundManager : MonoBehaviour
    {
        public static SoundManager Instance;
        public AudioSource audioBG, audioGamePlay, audioPlayer;
        // clipsBG follows Scene's order; clipsGamePlay: 0 ready, 3..6 fever tiers, 7 level up.
        public AudioClip[] clipsBG, clipsGamePlay, clipsPlayer;

        private void Awake()
        {
            Instance = this;
        }

        public void PlaySoundBG(Scene scene)
        {
            Play(audioBG, clipsBG[(int)scene]);
        }

        public void PlaySoundGamePlay(int id)
        {
            Play(audioGamePlay, clipsGamePlay[id]);
        }

        public void PlaySoundPlayer(int id)
        {
            Play(audioPlayer, clipsPlayer[id]);
        }

        private void Play(AudioSource source, AudioClip clip)
        {
            // Setting the clip and then calling Play restarts this source, cutting off whatever it
            // was playing.
            source.clip = clip;
            source.Play();
        }
    }
}
