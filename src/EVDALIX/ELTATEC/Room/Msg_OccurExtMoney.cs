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
  /// The balance went over its limit; the excess is kept as extended money until the end date.
  /// </summary>
  [Serializable]
  public partial class Msg_OccurExtMoney : TBase
  {
    /// <summary>
    /// LimitMoney and ExtDMoney default to 0; _extMoneyEndDate defaults to null. The end date is
    /// held as the text received and is not parsed or checked as a date anywhere here.
    /// </summary>
    private long _limitMoney;
    private long _extDMoney;
    private string _extMoneyEndDate;

    public long LimitMoney
    {
      get
      {
        return _limitMoney;
      }
      set
      {
        __isset.limitMoney = true;
        this._limitMoney = value;
      }
    }

    public long ExtDMoney
    {
      get
      {
        return _extDMoney;
      }
      set
      {
        __isset.extDMoney = true;
        this._extDMoney = value;
      }
    }

    /// <summary>
    /// Assigning null flags the field as set, but Write sends the string only when it is also
    /// non-null.
    /// </summary>
    public string ExtMoneyEndDate
    {
      get
      {
        return _extMoneyEndDate;
      }
      set
      {
        __isset.extMoneyEndDate = true;
        this._extMoneyEndDate = value;
      }
    }


    /// <summary>
    /// Write relies only on these flags, plus a null check for the string, to decide which fields
    /// to send.
    /// </summary>
    public Isset __isset;
    [Serializable]
    public struct Isset
    {
      public bool limitMoney;
      public bool extDMoney;
      public bool extMoneyEndDate;
    }

    public Msg_OccurExtMoney()
    {
    }

    /// <summary>
    /// Ids 1 and 2 need I64 and id 3 needs String. Anything else is skipped, and values set earlier
    /// remain when the input omits them.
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
              LimitMoney = iprot.ReadI64();
            }
            else
            {
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 2:
            if (field.Type == TType.I64)
            {
              ExtDMoney = iprot.ReadI64();
            }
            else
            {
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 3:
            // The string is accepted as received, and an empty string is kept as it is.
            if (field.Type == TType.String)
            {
              ExtMoneyEndDate = iprot.ReadString();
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
    /// Writes flagged fields in id order, then Stop. The string field needs both its flag and a
    /// non-null value, so a flagged but null end date is simply left out.
    /// </summary>
    public void Write(TProtocol oprot)
    {
      TStruct struc = new TStruct("Msg_OccurExtMoney");
      oprot.WriteStructBegin(struc);
      TField field = new TField();
      if (__isset.limitMoney)
      {
        field.Name = "LimitMoney";
        field.Type = TType.I64;
        field.ID = 1;
        oprot.WriteFieldBegin(field);
        oprot.WriteI64(LimitMoney);
        oprot.WriteFieldEnd();
      }
      if (__isset.extDMoney)
      {
        field.Name = "ExtDMoney";
        field.Type = TType.I64;
        field.ID = 2;
        oprot.WriteFieldBegin(field);
        oprot.WriteI64(ExtDMoney);
        oprot.WriteFieldEnd();
      }
      // Without this null check, WriteString would be called with null.
      if (ExtMoneyEndDate != null && __isset.extMoneyEndDate)
      {
        field.Name = "ExtMoneyEndDate";
        field.Type = TType.String;
        field.ID = 3;
        oprot.WriteFieldBegin(field);
        oprot.WriteString(ExtMoneyEndDate);
        oprot.WriteFieldEnd();
      }
      oprot.WriteFieldStop();
      oprot.WriteStructEnd();
    }

    /// <summary>
    /// StringBuilder.Append with a null string adds nothing, so a missing end date shows as
    /// "ExtMoneyEndDate: " followed directly by ")".
    /// </summary>
    public override string ToString()
    {
      StringBuilder __sb = new StringBuilder("Msg_OccurExtMoney(");
      __sb.Append("LimitMoney: ");
      __sb.Append(LimitMoney);
      __sb.Append(",ExtDMoney: ");
      __sb.Append(ExtDMoney);
      __sb.Append(",ExtMoneyEndDate: ");
      __sb.Append(ExtMoneyEndDate);
      __sb.Append(")");
      return __sb.ToString();
    }
  }
}
