/**
 * Thrift message of the game protocol (sync TBinaryProtocol struct).
 * Field ids are this project's own; the stand-in server uses this class, so both sides agree.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Thrift.Protocol;

namespace EVDALIX.ELTATEC.SlotMachineC0
{
  /// <summary>
  /// Answer to a spin.
  /// </summary>
  [Serializable]
  public partial class SlotMachineC0_SpinAns : TBase
  {
    /// <summary>
    /// Backing fields. The setters raise the matching __isset flag, which Write checks before
    /// emitting each field.
    /// </summary>
    private int _errorCode;
    private int _state;
    private SlotMachineC0_SpinResult _spinResult;

    public int ErrorCode
    {
      get
      {
        return _errorCode;
      }
      set
      {
        __isset.errorCode = true;
        this._errorCode = value;
      }
    }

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

    /// <summary>
    /// The nested struct is serialized through its own Read and Write; this class only creates it
    /// and delegates to it.
    /// </summary>
    public SlotMachineC0_SpinResult SpinResult
    {
      get
      {
        return _spinResult;
      }
      set
      {
        __isset.spinResult = true;
        this._spinResult = value;
      }
    }


    /// <summary>
    /// All flags start false, so an answer built without assignments writes no fields, only the
    /// stop marker.
    /// </summary>
    public Isset __isset;
    [Serializable]
    public struct Isset
    {
      public bool errorCode;
      public bool state;
      public bool spinResult;
    }

    public SlotMachineC0_SpinAns()
    {
    }

    /// <summary>
    /// Same loop as the other messages: read until Stop, dispatch on id, and skip mismatched types
    /// or unknown ids.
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
            if (field.Type == TType.I32)
            {
              ErrorCode = iprot.ReadI32();
            }
            else
            {
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 2:
            if (field.Type == TType.I32)
            {
              State = iprot.ReadI32();
            }
            else
            {
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 3:
            if (field.Type == TType.Struct)
            {
              // A new instance is created for each occurrence of id 3, and its Read consumes the
              // nested struct up to its own stop marker. The outer loop then continues with the
              // next outer field.
              SpinResult = new SlotMachineC0_SpinResult();
              SpinResult.Read(iprot);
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

    /// <summary>
    /// ErrorCode and State are written whenever their flags are set, including a value of 0.
    /// SpinResult additionally must be non-null.
    /// </summary>
    public void Write(TProtocol oprot)
    {
      TStruct struc = new TStruct("SlotMachineC0_SpinAns");
      oprot.WriteStructBegin(struc);
      TField field = new TField();
      if (__isset.errorCode)
      {
        field.Name = "ErrorCode";
        field.Type = TType.I32;
        field.ID = 1;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32(ErrorCode);
        oprot.WriteFieldEnd();
      }
      if (__isset.state)
      {
        field.Name = "State";
        field.Type = TType.I32;
        field.ID = 2;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32(State);
        oprot.WriteFieldEnd();
      }
      if (SpinResult != null && __isset.spinResult)
      {
        field.Name = "SpinResult";
        field.Type = TType.Struct;
        field.ID = 3;
        oprot.WriteFieldBegin(field);
        // The nested Write emits its own struct begin, fields, stop marker and end inside this
        // field's begin/end pair.
        SpinResult.Write(oprot);
        oprot.WriteFieldEnd();
      }
      oprot.WriteFieldStop();
      oprot.WriteStructEnd();
    }

    /// <summary>
    /// Shows ErrorCode and State even when never set, printing 0. The nested result is printed
    /// through its own ToString, or &lt;null&gt;.
    /// </summary>
    public override string ToString()
    {
      StringBuilder __sb = new StringBuilder("SlotMachineC0_SpinAns(");
      __sb.Append("ErrorCode: ");
      __sb.Append(ErrorCode);
      __sb.Append(",State: ");
      __sb.Append(State);
      __sb.Append(",SpinResult: ");
      __sb.Append(SpinResult == null ? "<null>" : SpinResult.ToString());
      __sb.Append(")");
      return __sb.ToString();
    }
  }
}
