/*
 * Two state kinds; a default-initialized StateType is DUMMY because its value is 0.
 */
using UnityEngine;

namespace meltania
{
    public enum StateType
    {
        DUMMY = 0,
        MATCH = 1,
    };
}
