// Stand-in for Unity's standard assets image effect (UnityStandardAssets.ImageEffects.BlurOptimized): a
// camera component that is switched on and off and draws nothing.
using UnityEngine;

namespace UnityStandardAssets.ImageEffects
{
    public class BlurOptimized : MonoBehaviour { }
}
