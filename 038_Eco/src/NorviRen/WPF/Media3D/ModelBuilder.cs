/*
 * Holds a colour for derived builders and turns three points into a single-triangle WPF model.
 * CreateTriangle puts the points in a mesh in the given order and gives all three vertices the
 * same normal from VectorHelper.CalcNormal, so the triangle is flat-shaded. It paints the triangle
 * with a diffuse solid-colour material and returns it in its own Model3DGroup. The colour argument
 * of CreateTriangle is used as given, so callers choose between it and the stored Color.
 */
namespace NorviRen.WPF.Media3D
  {
  /// <summary>
  /// The base form for model buildings
  /// </summary>
  public class ModelBuilder
    {
    #region Constructors
    /// <summary>
    /// The colour is set only here and exposed read-only, so it stays fixed for the builder's
    /// lifetime.
    /// </summary>
    public ModelBuilder(System.Windows.Media.Color color)
      {
      _color = color;
      }
    #endregion

    #region Properties
    /// <summary>
    /// The model color
    /// </summary>
    public System.Windows.Media.Color Color
      {
      get
        {
        return _color;
        }
      }
    #endregion

    #region Methodes
    /// <summary>
    /// Create a triangle
    /// </summary>
    public System.Windows.Media.Media3D.Model3DGroup CreateTriangle ( System.Windows.Media.Media3D.Point3D p0,
                                                                      System.Windows.Media.Media3D.Point3D p1,
                                                                      System.Windows.Media.Media3D.Point3D p2,
                                                                      System.Windows.Media.Color c )
      {
      System.Windows.Media.Media3D.MeshGeometry3D mesh = new System.Windows.Media.Media3D.MeshGeometry3D();

      // Positions get indices 0, 1 and 2, and the indices are added in that order, so the argument
      // order p0, p1, p2 sets the winding and therefore which side is the front.
      mesh.Positions.Add( p0 );
      mesh.Positions.Add( p1 );
      mesh.Positions.Add( p2 );
      mesh.TriangleIndices.Add( 0 );
      mesh.TriangleIndices.Add( 1 );
      mesh.TriangleIndices.Add( 2 );

      // One shared normal for all three vertices gives flat lighting across the triangle.
      System.Windows.Media.Media3D.Vector3D v = VectorHelper.CalcNormal( p0, p1, p2 );
      mesh.Normals.Add( v );
      mesh.Normals.Add( v );
      mesh.Normals.Add( v );

      // Only the front material is set; with no BackMaterial, WPF draws nothing for the back side
      // of the triangle.
      System.Windows.Media.Media3D.Material material = new System.Windows.Media.Media3D.DiffuseMaterial( new System.Windows.Media.SolidColorBrush( c ) );
      System.Windows.Media.Media3D.GeometryModel3D geometryModel3D = new System.Windows.Media.Media3D.GeometryModel3D( mesh, material );

      // Each triangle is wrapped in its own group, so a cube's group holds twelve one-child
      // groups.
      System.Windows.Media.Media3D.Model3DGroup model3DGroup = new System.Windows.Media.Media3D.Model3DGroup();
      model3DGroup.Children.Add( geometryModel3D );

      return model3DGroup;
      }
    #endregion

    #region Fields
    private System.Windows.Media.Color _color;
    #endregion
    }
  }
