/**
 * Thrift message of the game protocol (sync TBinaryProtocol struct).
 * Field ids are this project's own; the stand-in server uses this class, so both sides agree.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Thrift.Protocol;

namespace EVDALIX.ELTATEC.Game
{
  /// <summary>
  /// The room changed game state.
  /// </summary>
  [Serializable]
  public partial class Msg_GameStateChange : TBase
  {
    /// <summary>
    /// Backing fields default to 0; the __isset flags, not these values, decide what Write sends.
    /// </summary>
    private int _state;
    private int _stateTime;
    private long _data1;
    private long _data2;

    /// <summary>
    /// Every setter also raises its __isset flag, including when it is called from Read. A value
    /// assigned even as 0 is therefore written out.
    /// </summary>
    public int State
    {
      get
      {
        return _state;
      }
      set
      {
        __isset.state = true;
        this._state = value;
      }
    }

    public int StateTime
    {
      get
      {
        return _stateTime;
      }
      set
      {
        __isset.stateTime = true;
        this._stateTime = value;
      }
    }

    public long Data1
    {
      get
      {
        return _data1;
      }
      set
      {
        __isset.data1 = true;
        this._data1 = value;
      }
    }

    public long Data2
    {
      get
      {
        return _data2;
      }
      set
      {
        __isset.data2 = true;
        this._data2 = value;
      }
    }


    /// <summary>
    /// One flag per field. A new instance has every flag false, so Write emits an empty struct
    /// holding only the stop marker.
    /// </summary>
    public Isset __isset;
    [Serializable]
    public struct Isset
    {
      public bool state;
      public bool stateTime;
      public bool data1;
      public bool data2;
    }

    public Msg_GameStateChange()
    {
    }

    /// <summary>
    /// Reads fields until the Stop marker. Ids 1 to 4 are accepted only with their expected wire
    /// type (I32, I32, I64, I64); a mismatch or an unknown id is skipped, so extra fields from the
    /// other side do not break decoding. Fields that are absent keep their earlier value and flag.
    /// </summary>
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
          case 1:
            // For example, if field 1 arrives as I64 it is skipped, and State and its flag stay
            // unchanged.
            if (field.Type == TType.I32)
            {
              State = iprot.ReadI32();
            }
            else
            {
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 2:
            if (field.Type == TType.I32)
            {
              StateTime = iprot.ReadI32();
            }
            else
            {
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 3:
            if (field.Type == TType.I64)
            {
              Data1 = iprot.ReadI64();
            }
            else
            {
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 4:
            if (field.Type == TType.I64)
            {
              Data2 = iprot.ReadI64();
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
        // Runs for matched and skipped fields alike, keeping the protocol's field nesting
        // balanced.
        iprot.ReadFieldEnd();
      }
      iprot.ReadStructEnd();
    }

    /// <summary>
    /// Writes only the flagged fields, in id order 1 to 4. The single TField is reused and refilled
    /// before each field.
    /// </summary>
    public void Write(TProtocol oprot)
    {
      TStruct struc = new TStruct("Msg_GameStateChange");
      oprot.WriteStructBegin(struc);
      TField field = new TField();
      if (__isset.state)
      {
        field.Name = "State";
        field.Type = TType.I32;
        field.ID = 1;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32(State);
        oprot.WriteFieldEnd();
      }
      if (__isset.stateTime)
      {
        field.Name = "StateTime";
        field.Type = TType.I32;
        field.ID = 2;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32(StateTime);
        oprot.WriteFieldEnd();
      }
      if (__isset.data1)
      {
        field.Name = "Data1";
        field.Type = TType.I64;
        field.ID = 3;
        oprot.WriteFieldBegin(field);
        oprot.WriteI64(Data1);
        oprot.WriteFieldEnd();
      }
      if (__isset.data2)
      {
        field.Name = "Data2";
        field.Type = TType.I64;
        field.ID = 4;
        oprot.WriteFieldBegin(field);
        oprot.WriteI64(Data2);
        oprot.WriteFieldEnd();
      }
      // The stop marker is what ends the field loop in Read on the receiving side.
      oprot.WriteFieldStop();
      oprot.WriteStructEnd();
    }

    /// <summary>
    /// Prints every value whether or not it is flagged, so unset fields show as 0.
    /// </summary>
    public override string ToString()
    {
      StringBuilder __sb = new StringBuilder("Msg_GameStateChange(");
      __sb.Append("State: ");
      __sb.Append(State);
      __sb.Append(",StateTime: ");
      __sb.Append(StateTime);
      __sb.Append(",Data1: ");
      __sb.Append(Data1);
      __sb.Append(",Data2: ");
      __sb.Append(Data2);
      __sb.Append(")");
      return __sb.ToString();
    }
  }
}
