/*
 * Two option enums, each with a None choice: one for deactivation and one for fade-out.
 */
using UnityEngine;

namespace Exploder {
public enum DeactivateOptions {None, DeactivateOutsideOfCamera, DeactivateTimeout}
public enum FadeoutOptions {None, Fadeout, ScaleDown}
}
