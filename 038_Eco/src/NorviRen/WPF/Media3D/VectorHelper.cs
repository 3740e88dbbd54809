/*
 * Computes a triangle's face normal as the cross product of its first two edges (p0 to p1, then p1
 * to p2). The result is not normalised; for example, (0,0,0), (1,0,0), (1,1,0) gives (0,0,1).
 */
namespace NorviRen.WPF.Media3D
  {
  public class VectorHelper
    {
    public static System.Windows.Media.Media3D.Vector3D CalcNormal ( System.Windows.Media.Media3D.Point3D p0,
                                                          System.Windows.Media.Media3D.Point3D p1,
                                                          System.Windows.Media.Media3D.Point3D p2 )
      {
      System.Windows.Media.Media3D.Vector3D v0 = new System.Windows.Media.Media3D.Vector3D( p1.X - p0.X, p1.Y - p0.Y, p1.Z - p0.Z );
      System.Windows.Media.Media3D.Vector3D v1 = new System.Windows.Media.Media3D.Vector3D( p2.X - p1.X, p2.Y - p1.Y, p2.Z - p1.Z );

      return System.Windows.Media.Media3D.Vector3D.CrossProduct( v0, v1 );
      }
    }
  }  
