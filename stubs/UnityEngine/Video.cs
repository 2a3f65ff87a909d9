// Stand-in for the Unity engine's video player (UnityEngine.Video): it keeps its settings and plays nothing;
// a prepared video has no frames, so it is never playing.
namespace UnityEngine.Video
{
    public enum VideoAudioOutputMode { None, AudioSource, Direct }

    public sealed class VideoPlayer : Behaviour
    {
        public string url { get; set; }
        public VideoAudioOutputMode audioOutputMode { get; set; } = VideoAudioOutputMode.AudioSource;
        public bool isPrepared { get; private set; }
        public bool isPlaying { get { return false; } }
        public uint width { get { return 0; } }
        public uint height { get { return 0; } }
        public Texture texture { get { return null; } }

        public void Prepare() { isPrepared = true; }
        public void Play() { }
        public void Stop() { }
        public void SetDirectAudioVolume(ushort trackIndex, float volume) { }
    }
}
