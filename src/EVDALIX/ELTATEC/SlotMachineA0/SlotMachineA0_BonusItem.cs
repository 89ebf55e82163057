/**
 * Thrift message of the game protocol (sync TBinaryProtocol struct).
 * Field ids are this project's own; the stand-in server uses this class, so both sides agree.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Thrift.Protocol;

namespace EVDALIX.ELTATEC.SlotMachineA0
{
  /// <summary>
  /// A bonus-shot or bonus-game item; Type is a SlotMachineA0_BonusItemTypeEnum, Reward is drawn in [Min, Max] in steps of Quantization.
  /// </summary>
  [Serializable]
  public partial class SlotMachineA0_BonusItem : TBase
  {
    /// <summary>
    /// Wire field 1, an I32.
    /// </summary>
    private int _index;
    /// <summary>
    /// Wire field 2. It is a long and goes on the wire as I64, not I32.
    /// </summary>
    private long _type;
    /// <summary>
    /// Wire field 3, an I64.
    /// </summary>
    private long _reward;
    /// <summary>
    /// Wire field 4, an I32.
    /// </summary>
    private int _min;
    /// <summary>
    /// Wire field 5, an I32.
    /// </summary>
    private int _max;
    /// <summary>
    /// Wire field 6, an I32.
    /// </summary>
    private int _quantization;

    public int Index
    {
      get
      {
        return _index;
      }
      set
      {
        // Every setter raises its flag, so an item with only Index assigned serializes as field 1
        // plus the Stop marker.
        __isset.index = true;
        this._index = value;
      }
    }

    public long Type
    {
      get
      {
        return _type;
      }
      set
      {
        __isset.type = true;
        this._type = value;
      }
    }

    public long Reward
    {
      get
      {
        return _reward;
      }
      set
      {
        __isset.reward = true;
        this._reward = value;
      }
    }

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

    public int Quantization
    {
      get
      {
        return _quantization;
      }
      set
      {
        __isset.quantization = true;
        this._quantization = value;
      }
    }


    /// <summary>
    /// Presence flags for the six fields, all false on construction. Write consults only these
    /// flags, since every field is a value type.
    /// </summary>
    public Isset __isset;
    [Serializable]
    public struct Isset
    {
      public bool index;
      public bool type;
      public bool reward;
      public bool min;
      public bool max;
      public bool quantization;
    }

    public SlotMachineA0_BonusItem()
    {
    }

    /// <summary>
    /// Loops until Stop. Ids 1 and 4–6 are accepted as I32, and ids 2 and 3 as I64. A Type or
    /// Reward that arrives as I32 fails its I64 check and is skipped, leaving the value 0 and its
    /// flag false. When this struct sits inside a BonusGameAns list, that Stop marker is also where
    /// control returns to the list loop.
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
              Index = iprot.ReadI32();
            }
            else
            {
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 2:
            // Type is checked against I64 to match how Write emits it.
            if (field.Type == TType.I64)
            {
              Type = iprot.ReadI64();
            }
            else
            {
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 3:
            if (field.Type == TType.I64)
            {
              Reward = iprot.ReadI64();
            }
            else
            {
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 4:
            if (field.Type == TType.I32)
            {
              Min = iprot.ReadI32();
            }
            else
            {
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 5:
            if (field.Type == TType.I32)
            {
              Max = iprot.ReadI32();
            }
            else
            {
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 6:
            if (field.Type == TType.I32)
            {
              Quantization = iprot.ReadI32();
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
      TStruct struc = new TStruct("SlotMachineA0_BonusItem");
      oprot.WriteStructBegin(struc);
      TField field = new TField();
      // Fields are written in id order, each only when flagged.
      if (__isset.index)
      {
        field.Name = "Index";
        field.Type = TType.I32;
        field.ID = 1;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32(Index);
        oprot.WriteFieldEnd();
      }
      if (__isset.type)
      {
        field.Name = "Type";
        field.Type = TType.I64;
        field.ID = 2;
        oprot.WriteFieldBegin(field);
        oprot.WriteI64(Type);
        oprot.WriteFieldEnd();
      }
      if (__isset.reward)
      {
        field.Name = "Reward";
        field.Type = TType.I64;
        field.ID = 3;
        oprot.WriteFieldBegin(field);
        oprot.WriteI64(Reward);
        oprot.WriteFieldEnd();
      }
      if (__isset.min)
      {
        field.Name = "Min";
        field.Type = TType.I32;
        field.ID = 4;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32(Min);
        oprot.WriteFieldEnd();
      }
      if (__isset.max)
      {
        field.Name = "Max";
        field.Type = TType.I32;
        field.ID = 5;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32(Max);
        oprot.WriteFieldEnd();
      }
      if (__isset.quantization)
      {
        field.Name = "Quantization";
        field.Type = TType.I32;
        field.ID = 6;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32(Quantization);
        oprot.WriteFieldEnd();
      }
      // Ending with Stop lets the enclosing list reader move to the next element.
      oprot.WriteFieldStop();
      oprot.WriteStructEnd();
    }

    public override string ToString()
    {
      // Unset fields print as 0, the same as an explicit 0.
      StringBuilder __sb = new StringBuilder("SlotMachineA0_BonusItem(");
      __sb.Append("Index: ");
      __sb.Append(Index);
      __sb.Append(",Type: ");
      __sb.Append(Type);
      __sb.Append(",Reward: ");
      __sb.Append(Reward);
      __sb.Append(",Min: ");
      __sb.Append(Min);
      __sb.Append(",Max: ");
      __sb.Append(Max);
      __sb.Append(",Quantization: ");
      __sb.Append(Quantization);
      __sb.Append(")");
      return __sb.ToString();
    }
  }
}
