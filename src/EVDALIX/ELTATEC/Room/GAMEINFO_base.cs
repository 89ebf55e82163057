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
  /// Game roles of the room.
  /// </summary>
  [Serializable]
  public partial class GAMEINFO_base : TBase
  {
    /// <summary>
    /// Both values start at 0. A 0 that was never assigned and a 0 that was assigned on purpose
    /// look the same; only the matching __isset flag tells them apart.
    /// </summary>
    private long _dealerGSN;
    private long _bettingBossGSN;

    /// <summary>
    /// Every assignment marks the field as set, including the one Read makes. Write then emits it,
    /// even when the value assigned is 0.
    /// </summary>
    public long DealerGSN
    {
      get
      {
        return _dealerGSN;
      }
      set
      {
        __isset.dealerGSN = true;
        this._dealerGSN = value;
      }
    }

    public long BettingBossGSN
    {
      get
      {
        return _bettingBossGSN;
      }
      set
      {
        __isset.bettingBossGSN = true;
        this._bettingBossGSN = value;
      }
    }


    /// <summary>
    /// These public flags are value-type bools and are all false on a new instance. Write checks
    /// them, so clearing one by hand keeps that field out of the output even if its value is
    /// nonzero.
    /// </summary>
    public Isset __isset;
    [Serializable]
    public struct Isset
    {
      public bool dealerGSN;
      public bool bettingBossGSN;
    }

    public GAMEINFO_base()
    {
    }

    /// <summary>
    /// Reads fields until the Stop marker. Ids 1 and 2 are accepted only when tagged I64; a wrong
    /// type or an unknown id is skipped, so input with extra fields still parses. Flags are never
    /// cleared here, so reading into a used instance keeps old values for fields the input lacks.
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
            if (field.Type == TType.I64)
            {
              DealerGSN = iprot.ReadI64();
            }
            else
            {
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 2:
            if (field.Type == TType.I64)
            {
              BettingBossGSN = iprot.ReadI64();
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
    /// Emits only the flagged fields, in id order 1 then 2, and always ends with the Stop marker
    /// that Read loops on. A new instance with nothing assigned writes an empty struct.
    /// </summary>
    public void Write(TProtocol oprot)
    {
      TStruct struc = new TStruct("GAMEINFO_base");
      oprot.WriteStructBegin(struc);
      TField field = new TField();
      if (__isset.dealerGSN)
      {
        field.Name = "DealerGSN";
        field.Type = TType.I64;
        field.ID = 1;
        oprot.WriteFieldBegin(field);
        oprot.WriteI64(DealerGSN);
        oprot.WriteFieldEnd();
      }
      if (__isset.bettingBossGSN)
      {
        field.Name = "BettingBossGSN";
        field.Type = TType.I64;
        field.ID = 2;
        oprot.WriteFieldBegin(field);
        oprot.WriteI64(BettingBossGSN);
        oprot.WriteFieldEnd();
      }
      oprot.WriteFieldStop();
      oprot.WriteStructEnd();
    }

    /// <summary>
    /// Prints both values whether or not they are flagged, so an unset field shows as 0, e.g.
    /// "GAMEINFO_base(DealerGSN: 0,BettingBossGSN: 0)".
    /// </summary>
    public override string ToString()
    {
      StringBuilder __sb = new StringBuilder("GAMEINFO_base(");
      __sb.Append("DealerGSN: ");
      __sb.Append(DealerGSN);
      __sb.Append(",BettingBossGSN: ");
      __sb.Append(BettingBossGSN);
      __sb.Append(")");
      return __sb.ToString();
    }
  }
}
