/*
 * Wraps a list of FileSystemRegister entries as a request parameter.
 */
using Britevex.Diagnostic.Schema.Entities;
using System.Collections.Generic;

namespace Britevex.Diagnostic.Schema.Params_Results
{
  public class CreateFileSystemParams
  {
    public CreateFileSystemParams()
    {
      // The list starts empty so callers can Add at once. The setter can still replace it, with
      // null as well.
      this._products = new List<FileSystemRegister>();
    }

    private List<FileSystemRegister> _products;
    public List<FileSystemRegister> products
    {
      get { return this._products; }
      set { this._products = value; }
    }
    
  }
}
