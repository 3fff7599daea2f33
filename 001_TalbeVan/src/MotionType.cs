/*
 * A serializable choice between walk-cycle and grounded motion.
 */
using UnityEngine;

[System.Serializable]
public enum MotionType { WalkCycle, Grounded }
