/**
 * Thrift message of the game protocol (sync TBinaryProtocol struct).
 * Field ids are this project's own; the stand-in server uses this class, so both sides agree.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Thrift.Protocol;

namespace EVDALIX.ELTATEC.Room
{
  /// <summary>
  /// Exit request (client) and exit answer (server); Reason is an EXIT_TYPE.
  /// </summary>
  [Serializable]
  public partial class Msg_ExitStandUp : TBase
  {
    /// <summary>
    /// _roomID stays null until it is assigned or filled by Read.
    /// </summary>
    private int _reason;
    private RoomID _roomID;

    public int Reason
    {
      get
      {
        return _reason;
      }
      set
      {
        __isset.reason = true;
        this._reason = value;
      }
    }

    /// <summary>
    /// Assigning null still sets the flag, but Write also needs a non-null value, so a null RoomID
    /// is never written.
    /// </summary>
    public RoomID RoomID
    {
      get
      {
        return _roomID;
      }
      set
      {
        __isset.roomID = true;
        this._roomID = value;
      }
    }


    public Isset __isset;
    [Serializable]
    public struct Isset
    {
      public bool reason;
      public bool roomID;
    }

    public Msg_ExitStandUp()
    {
    }

    public void Read(TProtocol iprot)
    {
      TField field;
      iprot.ReadStructBegin();
      while (true)
      {
        field = iprot.ReadFieldBegin();
        if (field.Type == TType.Stop)
        {
          break;
        }
        switch (field.ID)
        {
          // Reason is read only when tagged I32. Any int is accepted with no check against a set
          // of allowed values.
          case 1:
            if (field.Type == TType.I32)
            {
              Reason = iprot.ReadI32();
            }
            else
            {
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 2:
            // Field 2 always builds a fresh RoomID and hands the stream to it. Its own Read
            // consumes up to its inner Stop marker, so this loop resumes at the next outer field.
            if (field.Type == TType.Struct)
            {
              RoomID = new RoomID();
              RoomID.Read(iprot);
            }
            else
            {
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          default:
            TProtocolUtil.Skip(iprot, field.Type);
            break;
        }
        iprot.ReadFieldEnd();
      }
      iprot.ReadStructEnd();
    }

    public void Write(TProtocol oprot)
    {
      TStruct struc = new TStruct("Msg_ExitStandUp");
      oprot.WriteStructBegin(struc);
      TField field = new TField();
      if (__isset.reason)
      {
        field.Name = "Reason";
        field.Type = TType.I32;
        field.ID = 1;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32(Reason);
        oprot.WriteFieldEnd();
      }
      // A field is written only if it is both flagged and non-null, because RoomID.Write would
      // otherwise be called on null.
      if (RoomID != null && __isset.roomID)
      {
        field.Name = "RoomID";
        field.Type = TType.Struct;
        field.ID = 2;
        oprot.WriteFieldBegin(field);
        RoomID.Write(oprot);
        oprot.WriteFieldEnd();
      }
      oprot.WriteFieldStop();
      oprot.WriteStructEnd();
    }

    public override string ToString()
    {
      StringBuilder __sb = new StringBuilder("Msg_ExitStandUp(");
      __sb.Append("Reason: ");
      __sb.Append(Reason);
      __sb.Append(",RoomID: ");
      // This guard keeps ToString from throwing when RoomID was never set or was set to null.
      __sb.Append(RoomID == null ? "<null>" : RoomID.ToString());
      __sb.Append(")");
      return __sb.ToString();
    }
  }
}
