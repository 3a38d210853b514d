// Stand-in for Unity Standard Assets' MotionBlur image effect: only the switch and the blur amount, no drawing.
using UnityEngine;

namespace UnityStandardAssets.ImageEffects
{
    public class MotionBlur : MonoBehaviour
    {
        public float blurAmount = 0.8f;
    }
}
