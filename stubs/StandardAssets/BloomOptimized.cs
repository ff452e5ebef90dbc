// Stand-in for Unity's Standard Assets image effect BloomOptimized (UnityStandardAssets.ImageEffects):
// the bloom settings the tunnel palette sets on the camera, kept as a plain record. Nothing is drawn.
using UnityEngine;

namespace UnityStandardAssets.ImageEffects
{
    public class BloomOptimized : MonoBehaviour
    {
        public float threshold;
        public float intensity;
        public float blurSize;
    }
}
