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
  /// A win tier: reward at least X times the total bet and at least Money.
  /// </summary>
  [Serializable]
  public partial class SlotMachineB0_WinLevelInfo : TBase
  {
    /// <summary>
    /// X travels as I32 under id 1 and Money as I64 under id 2, so only Money can exceed the int
    /// range.
    /// </summary>
    private int _x;
    private long _money;

    public int X
    {
      get
      {
        return _x;
      }
      set
      {
        // Raising the flag on assignment is what lets Write include X. A level built without
        // setting X leaves field 1 out.
        __isset.x = true;
        this._x = value;
      }
    }

    public long Money
    {
      get
      {
        return _money;
      }
      set
      {
        __isset.money = true;
        this._money = value;
      }
    }


    /// <summary>
    /// Presence flags read by Write. Both start false, so a new instance writes only the Stop
    /// marker.
    /// </summary>
    public Isset __isset;
    [Serializable]
    public struct Isset
    {
      public bool x;
      public bool money;
    }

    public SlotMachineB0_WinLevelInfo()
    {
    }

    /// <summary>
    /// Reads up to this struct's own Stop marker and no further. It can therefore be called while
    /// the surrounding stream continues past it.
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
              X = iprot.ReadI32();
            }
            else
            {
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          // Money is accepted only as I64. An I32 under id 2 is skipped and Money keeps its old
          // value.
          case 2:
            if (field.Type == TType.I64)
            {
              Money = iprot.ReadI64();
            }
            else
            {
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          // Unknown ids are skipped so that extra fields from a sender do not break decoding.
          default:
            TProtocolUtil.Skip(iprot, field.Type);
            break;
        }
        iprot.ReadFieldEnd();
      }
      iprot.ReadStructEnd();
    }

    /// <summary>
    /// Emits X and then Money, each only when flagged, followed by Stop. A level with only Money
    /// assigned writes field 2 alone.
    /// </summary>
    public void Write(TProtocol oprot)
    {
      TStruct struc = new TStruct("SlotMachineB0_WinLevelInfo");
      oprot.WriteStructBegin(struc);
      TField field = new TField();
      if (__isset.x)
      {
        field.Name = "X";
        field.Type = TType.I32;
        field.ID = 1;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32(X);
        oprot.WriteFieldEnd();
      }
      if (__isset.money)
      {
        field.Name = "Money";
        field.Type = TType.I64;
        field.ID = 2;
        oprot.WriteFieldBegin(field);
        oprot.WriteI64(Money);
        oprot.WriteFieldEnd();
      }
      oprot.WriteFieldStop();
      oprot.WriteStructEnd();
    }

    /// <summary>
    /// Prints both values even when unset, in which case they show as 0.
    /// </summary>
    public override string ToString()
    {
      StringBuilder __sb = new StringBuilder("SlotMachineB0_WinLevelInfo(");
      __sb.Append("X: ");
      __sb.Append(X);
      __sb.Append(",Money: ");
      __sb.Append(Money);
      __sb.Append(")");
      return __sb.ToString();
    }
  }
}
