/*
 * Declares two loop modes, LOOP_CIRCEL and LOOP_PINGPONG, as an enum.
 */
using UnityEngine;

public enum eAnimationLoop
{
    LOOP_CIRCEL,
    LOOP_PINGPONG
}
