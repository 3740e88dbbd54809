// Stand-in for _3DTools.Trackball of the 3DTools library (served by no registry here): the mouse trackball that
// rotates and zooms the cameras of its slave viewports. It keeps the element it is attached to and its slaves; it
// turns no camera.
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;

namespace _3DTools
{
    public class Trackball
    {
        private FrameworkElement _eventSource;

        public List<Viewport3D> Slaves { get; } = new List<Viewport3D>();

        public bool Enabled { get; set; }

        /// <summary>The element whose mouse events would drive the trackball.</summary>
        public void Attach(FrameworkElement element)
        {
            _eventSource = element;
        }

        public void Detach(FrameworkElement element)
        {
            if (_eventSource == element)
                _eventSource = null;
        }
    }
}
