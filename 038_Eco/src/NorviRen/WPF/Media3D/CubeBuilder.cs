/*
 * Builds an axis-aligned box as a WPF ModelVisual3D out of twelve solid-coloured triangles. The
 * shorter Create overloads fill in defaults and pass them on: the origin, then the builder's
 * Color, then a size of 5 on every axis. The seven-argument Create computes the eight corners
 * offset by (x, y, z) and asks the inherited CreateTriangle for two triangles per face. It
 * collects them in one Model3DGroup and wraps that in a visual.
 */
namespace NorviRen.WPF.Media3D
  {
  /// <summary>
  /// Create a cube model
  /// </summary>
  public class CubeBuilder : ModelBuilder
    {
    #region Constructors
    public CubeBuilder ( System.Windows.Media.Color color ) 
       : base( color )
      {
      }
    #endregion

    #region Methodes
    /// <summary>
    /// Create a cube (5 * 5 * 5) at the origin
    /// </summary>
    public System.Windows.Media.Media3D.ModelVisual3D Create ()
      {
      // Places the cube at (0,0,0), then relies on the next overload for colour and size.
      return Create(0,0,0);
      }
    /// <summary>
    /// Create a cube
    /// </summary>
    /// <param name="x">x position</param>
    /// <param name="y">y position</param>
    /// <param name="z">z position</param>
    public System.Windows.Media.Media3D.ModelVisual3D Create ( double x, double y, double z ) 
      {
      // Uses the colour fixed when the builder was constructed.
      return Create( x,y,z, Color ); 
      }
    /// <param name="x">x position</param>
    /// <param name="y">y position</param>
    /// <param name="z">z position</param>
    public System.Windows.Media.Media3D.ModelVisual3D Create ( double x, double y, double z,System.Windows.Media.Color c) 
      {
      // Default extent is 5 along each axis, so the box spans x to x+5, y to y+5 and z to z+5.
      return Create(x,y,z,5,5,5,c); 
      }
    /// <param name="x">x position</param>
    /// <param name="y">y position</param>
    /// <param name="z">z position</param>
    public System.Windows.Media.Media3D.ModelVisual3D Create(double x, double y, double z, double xwidth, double ywidth, double zwidth, System.Windows.Media.Color c)
      {
      System.Windows.Media.Media3D.Model3DGroup cube = new System.Windows.Media.Media3D.Model3DGroup();

      //    p1 p2 x axis_
      //    P3 p4	        |
      //            z       y 
      //0.0 0.0 bot
      System.Windows.Media.Media3D.Point3D p1 = new System.Windows.Media.Media3D.Point3D( 0*10 + x, 0*10 + y, 0*10 + z );
      // The 0*10 terms are zero, so each corner is just an offset from (x, y, z): p1 to p4 lie in
      // the plane at y, and p5 to p8 lie at y+ywidth. For example, x=1 and xwidth=5 give x
      // coordinates 1 and 6.
      System.Windows.Media.Media3D.Point3D p2 = new System.Windows.Media.Media3D.Point3D( xwidth + x, 0*10 + y, 0*10 + z );
      System.Windows.Media.Media3D.Point3D p3 = new System.Windows.Media.Media3D.Point3D( xwidth + x, 0*10 + y, zwidth + z );
      System.Windows.Media.Media3D.Point3D p4 = new System.Windows.Media.Media3D.Point3D( 0*10 + x, 0*10 + y, zwidth + z );
      //0.0 5 top
      System.Windows.Media.Media3D.Point3D p5 = new System.Windows.Media.Media3D.Point3D( 0*10 + x, ywidth + y, 0*10 + z );
      System.Windows.Media.Media3D.Point3D p6 = new System.Windows.Media.Media3D.Point3D( xwidth + x, ywidth + y, 0*10 + z );
      System.Windows.Media.Media3D.Point3D p7 = new System.Windows.Media.Media3D.Point3D( xwidth + x, ywidth + y, zwidth + z );
      System.Windows.Media.Media3D.Point3D p8 = new System.Windows.Media.Media3D.Point3D( 0*10 + x, ywidth + y, zwidth + z );

      //Front
      cube.Children.Add( CreateTriangle( p4, p3, p7, c ) );
      cube.Children.Add( CreateTriangle( p4, p7, p8, c ) );

      //Right
      cube.Children.Add( CreateTriangle( p3, p2, p6, c ) );
      cube.Children.Add( CreateTriangle( p3, p6, p7, c ) );

      //Back
      cube.Children.Add( CreateTriangle( p2, p1, p5, c ) );
      cube.Children.Add( CreateTriangle( p2, p5, p6, c ) );

      //Left
      cube.Children.Add( CreateTriangle( p1, p4, p8, c ) );
      cube.Children.Add( CreateTriangle( p1, p8, p5, c ) );

      //Top
      cube.Children.Add( CreateTriangle( p8, p7, p6, c ) );
      cube.Children.Add( CreateTriangle( p8, p6, p5, c ) );

      //Bot
      cube.Children.Add( CreateTriangle( p3, p4, p1, c ) );
      cube.Children.Add( CreateTriangle( p3, p1, p2, c ) );

      // The group becomes the Content of a ModelVisual3D, so the result can be added to a 3D
      // viewport's visual tree.
      System.Windows.Media.Media3D.ModelVisual3D model = new System.Windows.Media.Media3D.ModelVisual3D();
      model.Content = cube;
      return model;
      }
    #endregion
    }
  }
