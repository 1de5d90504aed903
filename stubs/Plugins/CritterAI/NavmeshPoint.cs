// Stand-in for the CritterAI navigation library's NavmeshPoint: a point on the navigation mesh.
using UnityEngine;

namespace org.critterai.nav
{
    public struct NavmeshPoint
    {
        public Vector3 point;
    }
}
