/*
 * A configurable mapper that sits in front of another one. Each request gets a mapper from
 * NextPersistenceMapper and wraps it with the subclass's CreatePersistenceMapperImpl. On return,
 * the wrapper is unwrapped and its inner mapper is handed back to the next mapper.
 * NextPersistenceMapper must be set before GetPersistenceMapper is called.
 */
using Eco.Interfaces;
using Eco.Services;

namespace Eco.Persistence
{
  public abstract class ChainedPersistenceMapperBase : PersistenceMapper
  {
    #region properties

    protected ChainedPersistenceMapperBase()
    {
    }

    private PersistenceMapper m_NextPersistenceMapper;

    public PersistenceMapper NextPersistenceMapper
    {
      get
      {
        return m_NextPersistenceMapper;
      }
      set
      {
        m_NextPersistenceMapper = value;
      }
    }
    #endregion

    public abstract ChainedPersistenceMapperImplBase CreatePersistenceMapperImpl(
      ITypeSystemService typeSystemService,
      IPersistenceMapper nextPersistenceMapper);

    public override IPersistenceMapper GetPersistenceMapper(ITypeSystemService typeSystemService)
    {
      return
        this.CreatePersistenceMapperImpl(typeSystemService, NextPersistenceMapper.GetPersistenceMapper(typeSystemService));
    }
    
    public override void ReturnPersistenceMapper(IPersistenceMapper persistenceMapper)
    {
      // The mapper must be one produced by GetPersistenceMapper; anything that is not a
      // ChainedPersistenceMapperImplBase makes the as-cast yield null, and the dereference then
      // throws.
      this.NextPersistenceMapper.ReturnPersistenceMapper((persistenceMapper as ChainedPersistenceMapperImplBase).NextPersistenceMapper);
    }
  }
}
