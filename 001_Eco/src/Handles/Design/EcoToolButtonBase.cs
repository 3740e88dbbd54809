using System;
using System.Drawing;
using System.Reflection;

namespace Eco.Handles.Design
{
  /// <summary>
  /// (base) Implements IEcoSpaceDesignerTool, which is the interface for creating and removing tools into the toolbox for EcoSpaceDesigner.
  /// </summary>
  public class EcoToolButtonBase : IEcoSpaceDesignerTool, IComparable
  {
    #region IComparable Members
    public int CompareTo (Object obj)
    {
      if (obj == null)
        throw new ArgumentNullException("obj");

      // Orders tools by full type name, so two instances of one type compare equal whatever their
      // captions.
      return GetType ().ToString().CompareTo (obj.GetType ().ToString());
    }
    #endregion
		/// <summary>
		/// (base) Implements IEcoSpaceDesignerTool, which is the interface for creating and removing tools into the toolbox for EcoSpaceDesigner.
		/// </summary>
    public virtual string GetHint()
    {
      // Drops ampersands used as mnemonic markers, e.g. "&Open" gives "Open".
      return GetCaption().Replace ("&", string.Empty);
    }
		/// <summary>
		/// (base) Implements IEcoSpaceDesignerTool, which is the interface for creating and removing tools into the toolbox for EcoSpaceDesigner.
		/// </summary>
    public virtual string GetCaption()
    {
      return string.Empty;
    }
		/// <summary>
		/// (dummy) Implements IEcoSpaceDesignerTool, which is the interface for creating and removing tools into the toolbox for EcoSpaceDesigner.
		/// </summary>
    public virtual void Execute(ExecuteArgs executeArgs)
    {
      // Subclasses must override this; the base always throws.
      throw new InvalidOperationException(DesignStringRes.sToolImplementationMissing);
    }
		/// <summary>
		/// Implements IEcoSpaceDesignerTool, which is the interface for creating and removing tools into the toolbox for EcoSpaceDesigner.
		/// </summary>
    public virtual EcoToolKind GetToolKind ()
    {
      return EcoToolKind.Button;
    }
		/// <summary>
		/// (base) Implements IEcoSpaceDesignerTool, which is the interface for creating and removing tools into the toolbox for EcoSpaceDesigner.
		/// </summary>
    public virtual Image GetImage()
    {
      ToolboxBitmapAttribute imageAttr = (ToolboxBitmapAttribute) Attribute.GetCustomAttribute(this.GetType(),typeof(ToolboxBitmapAttribute));
      if (imageAttr != null)
        return imageAttr.GetImage(this);
      return null;
    }

		/// <summary>
		/// (base) Implements IEcoSpaceDesignerTool, which is the interface for creating and removing tools into the toolbox for EcoSpaceDesigner.
		/// </summary>
    public virtual DesignerTypes GetDesignerTypes()
    {
      return DesignerTypes.EcoSpace; 
    }

		/// <summary>
		/// (base) Implements IEcoSpaceDesignerTool, which is the interface for creating and removing tools into the toolbox for EcoSpaceDesigner.
		/// </summary>
    public virtual bool RequireRecompile()
    {
      // By default a tool asks for a recompile; subclasses that need none override this.
      return true;
    }
  }
}
