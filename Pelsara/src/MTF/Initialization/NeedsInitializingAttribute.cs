/*
 * Marks classes the Initializer waits on until each one reports ready.
 */
using System;

namespace Pelsara.MTF.Initialization
{
    public class NeedsInitializingAttribute : Attribute
    {
        public NeedsInitializingAttribute()
        {

        }
    }
}
