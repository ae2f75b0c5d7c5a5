/*
 * Wraps a result of type T together with a success flag and a list of messages.
 */
using System;
using System.Collections.Generic;

namespace Britevex.Diagnostic.Schema.Params_Results
{
  public class Response<T>
  {
    public Response()
    {
      // success starts as true, so a failed call has to set it to false explicitly.
      this._success = true;
      // For any T except string, data starts as a new T. string is skipped because it has no
      // parameterless constructor, so data stays null. A value type such as int starts at 0, and a
      // class with no public parameterless constructor makes this constructor throw.
      if (typeof(T) != typeof(string))
      {
        this._data = (T)Activator.CreateInstance(typeof(T));
      }

      this._messages = new List<ResponseMessage>();
    }

    private bool _success;
    public bool success
    {
      get { return this._success; }
      set { this._success = value; }
    }
    private T _data;
    public T data
    {
      get { return this._data; }
      set { this._data = value; }
    }
    private List<ResponseMessage> _messages;
    public List<ResponseMessage> messages
    {
      get { return this._messages; }
      set { this._messages = value; }
    }
  }
}
