// Stand-in for the two outside assets the scripts use, MeshDistortLite and the GlobalFog image
// effect (not the real assets): they hold their settings and draw nothing.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace MeshDistortLite
{
    [Serializable]
    public class DistortData
    {
        public bool enabled;
        public float force;
    }

    public class Distort : MonoBehaviour
    {
        public List<DistortData> distort = new List<DistortData>();
    }

    public class AnimatedDistort : MonoBehaviour { }
}

namespace UnityStandardAssets.ImageEffects
{
    public class GlobalFog : MonoBehaviour { }
}
