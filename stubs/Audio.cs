// Stand-in for XNA 3.1's XACT audio (Microsoft.Xna.Framework.Audio). Nothing is heard: a cue that
// plays prints "sound NAME".
using System;

namespace Microsoft.Xna.Framework.Audio
{
    public class AudioEngine : IDisposable
    {
        public AudioEngine(string settingsFile) { }

        public void Update() { }

        public void Dispose() { }
    }

    public class WaveBank
    {
        public WaveBank(AudioEngine audioEngine, string nonStreamingWaveBankFilename) { }
    }

    public class SoundBank
    {
        public SoundBank(AudioEngine audioEngine, string filename) { }

        public Cue GetCue(string name)
        {
            return new Cue(name);
        }
    }

    public class Cue : IDisposable
    {
        string name;

        internal Cue(string name)
        {
            this.name = name;
        }

        public string Name { get { return name; } }

        public void Play()
        {
            Console.WriteLine("sound " + name);
        }

        public void Dispose() { }
    }
}

namespace Microsoft.Xna.Framework.Media
{
    /// <summary>
    /// The game plays no media; the type is here so that the namespace the game names exists.
    /// </summary>
    public static class MediaPlayer { }
}
