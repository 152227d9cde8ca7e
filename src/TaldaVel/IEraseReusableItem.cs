/*
 * Erase item type whose only member is a parameterless Reuse method.
 */
using UnityEngine;

namespace TaldaVel
{
    public interface IEraseReusableItem
    {        
        void Reuse();
    }
}
