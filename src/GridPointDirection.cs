/*
 * Four compass headings used for grid movement and grid point sides.
 */
using UnityEngine;

public enum GridPointDirection
{
    North, 
    East, 
    South, 
    West
}
