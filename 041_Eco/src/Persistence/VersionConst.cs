using System;

namespace Eco.Persistence
{
    /// <summary>
    /// Constants used for versioning objects.
    /// </summary>
    [Serializable]
    public abstract class VersionConst
  {
    /// <summary>
    /// Non versioning object
    /// </summary>
        public const int NonVersioned = -1;
    /// <summary>
    /// The highest represented version.
    /// </summary>
        public const int CurrentVersion = int.MaxValue;
    }
}
