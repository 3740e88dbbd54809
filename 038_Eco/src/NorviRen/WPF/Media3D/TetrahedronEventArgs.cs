/*
 * Event data carrying the tetrahedron widget that a click landed on.
 */
using System;

namespace NorviRen.WPF.Media3D
{
    public class TetrahedronEventArgs : EventArgs
    {
        public TetrahedronWidget TetrahedronWidget { get; set; }
    }
}
