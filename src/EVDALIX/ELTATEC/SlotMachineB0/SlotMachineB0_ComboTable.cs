/**
 * Thrift message of the game protocol (sync TBinaryProtocol struct).
 * Field ids are this project's own; the stand-in server uses this class, so both sides agree.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Thrift.Protocol;

namespace EVDALIX.ELTATEC.SlotMachineB0
{
  /// <summary>
  /// A bonus-game combo row: a combo of Min..Max cuts gives Val.
  /// </summary>
  [Serializable]
  public partial class SlotMachineB0_ComboTable : TBase
  {
    /// <summary>
    /// Each value starts at 0. Only the property setters below also mark the value as set in
    /// __isset. Assigning _min, _max or _val directly changes the value, but Write will still leave
    /// that field out.
    /// </summary>
    private int _min;
    private int _max;
    private int _val;

    /// <summary>
    /// Every setter raises its flag even when the value is 0. An assigned 0 is therefore sent by
    /// Write, while a value that was never assigned is not.
    /// </summary>
    public int Min
    {
      get
      {
        return _min;
      }
      set
      {
        __isset.min = true;
        this._min = value;
      }
    }

    public int Max
    {
      get
      {
        return _max;
      }
      set
      {
        __isset.max = true;
        this._max = value;
      }
    }

    public int Val
    {
      get
      {
        return _val;
      }
      set
      {
        __isset.val = true;
        this._val = value;
      }
    }


    /// <summary>
    /// Holds one flag per property. Being a struct field, all flags start false in a new instance.
    /// The field is public, so a caller can clear a flag to drop that value from Write without
    /// changing the value itself.
    /// </summary>
    public Isset __isset;
    [Serializable]
    public struct Isset
    {
      public bool min;
      public bool max;
      public bool val;
    }

    public SlotMachineB0_ComboTable()
    {
    }

    /// <summary>
    /// Reads fields until the Stop marker, in whatever order they arrive. Ids 1 to 3 carrying I32
    /// go through the setters and so become flagged. A field with an unknown id or the wrong type
    /// is skipped. It leaves the earlier value and flag as they were, so a reused instance keeps
    /// values the new message lacks.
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
              Min = iprot.ReadI32();
            }
            else
            {
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 2:
            if (field.Type == TType.I32)
            {
              Max = iprot.ReadI32();
            }
            else
            {
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 3:
            if (field.Type == TType.I32)
            {
              Val = iprot.ReadI32();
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
    /// Ids 1, 2, 3 with type I32 must match the cases in Read and the peer's reader. If one
    /// differs, the peer skips that value.
    /// </summary>
    public void Write(TProtocol oprot)
    {
      TStruct struc = new TStruct("SlotMachineB0_ComboTable");
      oprot.WriteStructBegin(struc);
      TField field = new TField();
      if (__isset.min)
      {
        field.Name = "Min";
        field.Type = TType.I32;
        field.ID = 1;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32(Min);
        oprot.WriteFieldEnd();
      }
      if (__isset.max)
      {
        field.Name = "Max";
        field.Type = TType.I32;
        field.ID = 2;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32(Max);
        oprot.WriteFieldEnd();
      }
      if (__isset.val)
      {
        field.Name = "Val";
        field.Type = TType.I32;
        field.ID = 3;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32(Val);
        oprot.WriteFieldEnd();
      }
      oprot.WriteFieldStop();
      oprot.WriteStructEnd();
    }

    /// <summary>
    /// Prints all three values whether flagged or not, so an unset value appears as 0.
    /// </summary>
    public override string ToString()
    {
      StringBuilder __sb = new StringBuilder("SlotMachineB0_ComboTable(");
      __sb.Append("Min: ");
      __sb.Append(Min);
      __sb.Append(",Max: ");
      __sb.Append(Max);
      __sb.Append(",Val: ");
      __sb.Append(Val);
      __sb.Append(")");
      return __sb.ToString();
    }
  }
}
