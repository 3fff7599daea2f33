// Stand-in for the mesh-exploding asset's ExploderObject component, which the scripts only look up.
using UnityEngine;

public class ExploderObject : MonoBehaviour
{
}
