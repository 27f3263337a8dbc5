/*
 * Wraps a HartError value in an exception, so catchers read the failure through the settable Error
 * property.
 */
using System;

namespace DRADETO.FieldBus.HART
{
  public class HartException : Exception
  {
    private HartError _Error;
    public HartError Error
    {
      get
      {
        return _Error;
      }
      set
      {
        _Error = value;
      }
    }


    public HartException(HartError hartError)
    {
      Error = hartError;
    }
  }
}
