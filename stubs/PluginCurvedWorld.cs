// Stand-in for the Curved World shader plug-in, written for this project: the bend values and the
// pivot are kept as data, since nothing is rendered here.
using UnityEngine;

namespace VacuumShaders.CurvedWorld {
    public class CurvedWorld_Controller : MonoBehaviour {
        public float _V_CW_Bend_X;
        public float _V_CW_Bend_Y;
        public Transform pivotPoint;
    }

    public class CurvedWorld_EagleEye : MonoBehaviour {
    }
}
