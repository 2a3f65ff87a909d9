// Stand-in for the Unity engine (UnityEngine): the audio source component, as yet only named (SALSA's
// stand-in keeps one).
namespace UnityEngine
{
    public class AudioSource : Behaviour { }
}
