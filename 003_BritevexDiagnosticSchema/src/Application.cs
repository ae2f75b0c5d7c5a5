/*
 * Numbers the two applications as 1 and 2, so a default value of 0 names neither.
 */
using System;
using System.Runtime.Serialization;

namespace Britevex.Diagnostic.Schema
{
  [Serializable]
  [DataContract]
  public enum Application
  {
    CONTABILIDAD =1,
    COMERCIAL =2
  }  
}
