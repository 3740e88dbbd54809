/*
 * An ECO ecospace for the DbReverse model package. All instances share one type system that is
 * built lazily on first use. Disposing an instance deactivates it before its component container
 * is disposed.
 */
using System.Security.Principal;
using Eco.ModelLayer;
using Eco.ObjectRepresentation;
using Eco.Persistence;
using Eco.Services;
using Eco.UmlCodeAttributes;
using Eco.Handles;
using System.ComponentModel;

namespace Eco.Modlr.DbReverse
{
	[EcoSpaceAttribute]
	public class DbReverseEcoSpace : DefaultEcoSpace
	{

	  public static	ITypeSystemService GetTypeSystemService()
		{
			// Double-checked locking means concurrent first callers build the type system only
			// once; later calls skip the lock.
			if (c_TypeSystemProvider == null)
			{
				lock (typeof (DbReverseEcoSpace))
				{
					if (c_TypeSystemProvider == null)
						c_TypeSystemProvider = MakeTypeService(typeof (DbReverseEcoSpace));
				}
			}
			return c_TypeSystemProvider;
		}

		protected override Eco.Services.ITypeSystemService GetTypeSystemProvider()
		{
			return GetTypeSystemService();
		}


	  private static	Eco.Services.ITypeSystemService c_TypeSystemProvider;

		// ********************* Eco Packages **************************** 

    protected DbReversePackage IncludeEcoPackage_DbReverse_Model_DbReversePackage;

    private System.ComponentModel.Container components = null; 

    public DbReverseEcoSpace()
    {
      InitializeComponent();
    }

    private void InitializeComponent()
    {
    }

    protected override void Dispose(bool disposing)
    {
      if (disposing)
      {
        // Deactivation happens before the base class disposes the ecospace.
        Active = false;
        if (components != null)
        {
          components.Dispose();
        }

      }
      base.Dispose(disposing);
    }



	}
}
