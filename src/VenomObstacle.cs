/*
 * A subclass without members; colliding balls mirror their velocity off it.
 */
using UnityEngine;

namespace jalvoLia
{
    public class VenomObstacle : VenomCommon
    {
        
    }
}
