// Stand-in for _3DTools.TrackballDecorator of the 3DTools library (served by no registry here): a decorator whose
// child viewport the mouse would turn. It is a plain Decorator holding a Trackball; it turns no camera.
using System.Windows.Controls;

namespace _3DTools
{
    public class TrackballDecorator : Decorator
    {
        private readonly Trackball _trackball = new Trackball();

        public TrackballDecorator()
        {
            _trackball.Attach(this);
            _trackball.Enabled = true;
        }

        public Trackball Trackball
        {
            get { return _trackball; }
        }
    }
}
