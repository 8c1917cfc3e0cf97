using System;
using com.jalrovex.framework.io;
namespace com.jalrovex.jremote.protocol
{
  /// <summary>
  /// This response is returned by the target server following a Switch Account
  /// request
  /// </summary>
  public class SwitchAccountResponse:JRemoteResponse
  {
    virtual public int Status
    {
      get
      {
        return _status;
      }
      
    }
	private int _status;
    public  override int Type()
    {
      return TYPE.SwitchAccountResponse;
    }
    public SwitchAccountResponse()
      : base()
    {

    }
    /// <summary>
    /// Writes nothing, since this response carries no payload of its own.
    /// </summary>
    public  override void  writeObject(JalroVexObjectWriter writer, int version)
    {

    }
    public  override void  readObject(JalroVexObjectReader reader, int version)
    {
      // Status is the only field carried; it is read as one int, and the version argument does not
      // change that.
      _status = reader.readInt();
    }

  }
}
