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
  /// A balance pushed by billing.
  /// </summary>
  [Serializable]
  public partial class Msg_ChangeMoneyNtfFromBilling : TBase
  {
    /// <summary>
    /// All three amounts are signed 64-bit values that default to 0. No range or sign is checked
    /// anywhere here, so any long, negative ones included, is carried through unchanged.
    /// </summary>
    private long _gSN;
    private long _money;
    private long _fGameMoney;

    /// <summary>
    /// The setter flags the field before storing the value, so any assignment, even of 0, makes
    /// Write include it.
    /// </summary>
    public long GSN
    {
      get
      {
        return _gSN;
      }
      set
      {
        __isset.gSN = true;
        this._gSN = value;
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

    public long FGameMoney
    {
      get
      {
        return _fGameMoney;
      }
      set
      {
        __isset.fGameMoney = true;
        this._fGameMoney = value;
      }
    }


    /// <summary>
    /// Write decides which fields to send only from these flags, never from the values. A field
    /// that is not flagged is left out even when its value is nonzero.
    /// </summary>
    public Isset __isset;
    [Serializable]
    public struct Isset
    {
      public bool gSN;
      public bool money;
      public bool fGameMoney;
    }

    public Msg_ChangeMoneyNtfFromBilling()
    {
    }

    /// <summary>
    /// Ids 1 to 3 must all arrive tagged I64. For example, input holding only id 2 sets Money and
    /// its flag, while GSN and FGameMoney stay 0 and unflagged, so writing this instance again
    /// sends only Money.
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
            // A field 1 arriving with another type, such as I32, is skipped rather than converted.
            // GSN keeps whatever it held before.
            if (field.Type == TType.I64)
            {
              GSN = iprot.ReadI64();
            }
            else
            {
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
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
          case 3:
            if (field.Type == TType.I64)
            {
              FGameMoney = iprot.ReadI64();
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
        // ReadFieldEnd runs after every field, read or skipped, so the protocol stays in step for
        // the next ReadFieldBegin.
        iprot.ReadFieldEnd();
      }
      iprot.ReadStructEnd();
    }

    /// <summary>
    /// Writes the flagged fields in ascending id order and always ends with the Stop marker. A
    /// partly filled message is written as just its flagged subset.
    /// </summary>
    public void Write(TProtocol oprot)
    {
      TStruct struc = new TStruct("Msg_ChangeMoneyNtfFromBilling");
      oprot.WriteStructBegin(struc);
      // One TField is reused for each field. This works because each one is handed to
      // WriteFieldBegin before its name, type and id are overwritten.
      TField field = new TField();
      if (__isset.gSN)
      {
        field.Name = "GSN";
        field.Type = TType.I64;
        field.ID = 1;
        oprot.WriteFieldBegin(field);
        oprot.WriteI64(GSN);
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
      if (__isset.fGameMoney)
      {
        field.Name = "FGameMoney";
        field.Type = TType.I64;
        field.ID = 3;
        oprot.WriteFieldBegin(field);
        oprot.WriteI64(FGameMoney);
        oprot.WriteFieldEnd();
      }
      oprot.WriteFieldStop();
      oprot.WriteStructEnd();
    }

    /// <summary>
    /// Values are printed even when unflagged, for example "Msg_ChangeMoneyNtfFromBilling(GSN:
    /// 0,Money: 0,FGameMoney: 0)" for a fresh instance.
    /// </summary>
    public override string ToString()
    {
      StringBuilder __sb = new StringBuilder("Msg_ChangeMoneyNtfFromBilling(");
      __sb.Append("GSN: ");
      __sb.Append(GSN);
      __sb.Append(",Money: ");
      __sb.Append(Money);
      __sb.Append(",FGameMoney: ");
      __sb.Append(FGameMoney);
      __sb.Append(")");
      return __sb.ToString();
    }
  }
}
