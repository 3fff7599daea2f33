/*
 * A value type that pairs a Mesh with a centroid point.
 */
using UnityEngine;

namespace Exploder.MeshCutter
{
public struct CutterMesh
{
	public Mesh      mesh;
	public Vector3   centroid;
}
}
