/*
 * Holds two enums for diagram editing state: the operation under way, such as moving, resizing or
 * connecting, and a prepared mode that names what the next mouse down on a class or state starts.
 */
namespace TelmeVan
{
  /// <summary>
  /// none is first, so a default-initialized field of this type reads as no operation.
  /// </summary>
  public enum PlacedClassOpState
  {
    none,
    move,
    rootedpointmove,
    viapointmove,
    linkclassconnectviapointmove,
    dragclassreference,
    dragclassreference_started,
    linkcreate,
    inheritancecreate,
    associationconnection,
    areaSelect,
    transitionconnection,
    rootedpointreleaseandmove,
    rootedpointlabelmove,
    squarelegmove,
    resizenote,
    resizediagram,
    resizeplacedViewModel
  }

  /// <summary>
  /// none is likewise the zero value here, meaning nothing is prepared.
  /// </summary>
  public enum PlacedClassOpStatePrepare
  {
    none,
    NextMouseDownOnClassStartsLinkCreate,
    NextMouseDownOnClassStartsInheritanceCreate,
    NextMouseDownOnClassStartsAssociationClassConnection,
    NextMouseDownOnStateStartsTransitionCreate
  }
}
