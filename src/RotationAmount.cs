/*
 * Rotation steps of zero, one, two or three quarter turns.
 */
using UnityEngine;

public enum RotationAmount
{
    None,
    Quarter,
    Half,
    ThreeQuarter
}
