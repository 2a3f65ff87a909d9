// Stand-in for CrazyMinnow SALSA (namespace CrazyMinnow.SALSA): the 2D lip-sync component keeps the audio
// source it is given and animates nothing.
using UnityEngine;

namespace CrazyMinnow.SALSA
{
    public class Salsa2D : MonoBehaviour
    {
        public AudioSource audioSrc;
    }
}
