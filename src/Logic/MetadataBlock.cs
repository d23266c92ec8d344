/*
 * Pairs scalar lens readings with per-height lists; all four lists are null in a default block and
 * nothing keeps their lengths equal, so index pairing relies on the producer.
 */
using System.Collections.Generic;

namespace BeltaTix.Logic
{
    public struct Distortion
    {
        public float Red;
        public float Green;
        public float Blue;
    }

    public struct MetadataBlock
    {
        public float distance;
        public float aperture;
        public float actualFocalLength;
        public float entrancePupilLocation;
        public float lensVertexLocation;
        public List<float> imageHeight;
        public List<Distortion> distortion;
        public List<float> shading;
        public List<float> fieldOfView;
    }
}
