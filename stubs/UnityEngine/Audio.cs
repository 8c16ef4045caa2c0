// Stand-in for UnityEngine.AudioClip / AudioSource (Unity engine): clip length from a WAV header, playback timed in real time.
using System;
using System.Diagnostics;
using System.Text;

namespace UnityEngine
{
    public class AudioClip : Object
    {
        public float length { get; private set; }

        public static AudioClip FromWav(string name, byte[] wav)
        {
            int byteRate = 0, dataSize = 0;
            for (int pos = 12; pos + 8 <= wav.Length;)
            {
                string id = Encoding.ASCII.GetString(wav, pos, 4);
                int size = BitConverter.ToInt32(wav, pos + 4);
                if (id == "fmt ")
                {
                    byteRate = BitConverter.ToInt32(wav, pos + 16);
                }
                else if (id == "data")
                {
                    dataSize = Math.Min(size, wav.Length - pos - 8);
                }
                pos += 8 + size + (size & 1);
            }
            AudioClip clip = new AudioClip();
            clip.name = name;
            clip.length = byteRate > 0 ? (float)dataSize / byteRate : 0f;
            return clip;
        }
    }

    public class AudioSource : Behaviour
    {
        private AudioClip _playing;
        private readonly Stopwatch _watch = new Stopwatch();

        // A clip plays until its length has passed.
        public bool isPlaying
        {
            get { return _playing != null && _watch.Elapsed.TotalSeconds < _playing.length; }
        }

        public void PlayOneShot(AudioClip oneShot)
        {
            // Only the latest clip is tracked, so isPlaying follows it alone, while Unity lets
            // several one-shots play over each other.
            _playing = oneShot;
            _watch.Restart();
        }

        public void Stop()
        {
            _playing = null;
        }
    }
}
