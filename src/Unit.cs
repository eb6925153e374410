/*
 * A value type holding a name, an arr string and a conversion factor, all readonly, so they can be
 * set only through the constructor.
 */
using System;
using SPA.Properties;

namespace SPA
{
    [Serializable]
    public struct Unit
    {
        public readonly string name;
        public readonly string arr;
        public readonly double conv;
        public Unit(string name, string arr, double conv)
        {
            this.name = name;
            this.arr = arr;
            this.conv = conv;            
        }

      
    }
}
