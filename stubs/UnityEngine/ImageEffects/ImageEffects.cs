// Stand-in for Unity Standard Assets' ImageEffects (Blur, VignetteAndChromaticAberration): written for
// this project; not the plug-in's code. Camera effects kept as behaviours with the fields the game
// sets; nothing is drawn.
using UnityEngine;

namespace UnityStandardAssets.ImageEffects
{
    public class Blur : MonoBehaviour { }

    public class VignetteAndChromaticAberration : MonoBehaviour
    {
        public float chromaticAberration = 0.2f;
    }
}
