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
  /// A player stood up.
  /// </summary>
  [Serializable]
  public partial class Msg_Ntf_StandUp : TBase
  {
    /// <summary>
    /// The four GSN longs default to 0 and _exitRoom defaults to false. Whether any of them was
    /// actually received is known only from __isset.
    /// </summary>
    private long _standUpGSN;
    private bool _exitRoom;
    private long _roomBossGSN;
    private long _nowDealerGSN;
    private long _bettingBossGSN;

    public long StandUpGSN
    {
      get
      {
        return _standUpGSN;
      }
      set
      {
        __isset.standUpGSN = true;
        this._standUpGSN = value;
      }
    }

    /// <summary>
    /// A false that was assigned and a false that was never set read the same through this getter.
    /// Only __isset.exitRoom separates them, and Write sends the field only in the first case.
    /// </summary>
    public bool ExitRoom
    {
      get
      {
        return _exitRoom;
      }
      set
      {
        __isset.exitRoom = true;
        this._exitRoom = value;
      }
    }

    public long RoomBossGSN
    {
      get
      {
        return _roomBossGSN;
      }
      set
      {
        __isset.roomBossGSN = true;
        this._roomBossGSN = value;
      }
    }

    public long NowDealerGSN
    {
      get
      {
        return _nowDealerGSN;
      }
      set
      {
        __isset.nowDealerGSN = true;
        this._nowDealerGSN = value;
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
    /// There is one flag per field, all false on a new instance. Write uses them alone to choose
    /// what goes out, so a receiver sees only the fields the sender assigned.
    /// </summary>
    public Isset __isset;
    [Serializable]
    public struct Isset
    {
      public bool standUpGSN;
      public bool exitRoom;
      public bool roomBossGSN;
      public bool nowDealerGSN;
      public bool bettingBossGSN;
    }

    public Msg_Ntf_StandUp()
    {
    }

    /// <summary>
    /// Walks the fields up to Stop. Ids 1, 3, 4 and 5 need I64 and id 2 needs Bool. Mismatched or
    /// unknown fields are skipped, and fields already set before this call keep their values when
    /// absent from the input.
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
              StandUpGSN = iprot.ReadI64();
            }
            else
            {
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 2:
            // ExitRoom is taken only from a Bool field. An integer-typed field 2 is skipped, not
            // read as 0 or 1, and the previous value stays.
            if (field.Type == TType.Bool)
            {
              ExitRoom = iprot.ReadBool();
            }
            else
            {
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 3:
            if (field.Type == TType.I64)
            {
              RoomBossGSN = iprot.ReadI64();
            }
            else
            {
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 4:
            if (field.Type == TType.I64)
            {
              NowDealerGSN = iprot.ReadI64();
            }
            else
            {
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 5:
            if (field.Type == TType.I64)
            {
              BettingBossGSN = iprot.ReadI64();
            }
            else
            {
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          // Unknown ids are skipped with their declared type, so a sender with later fields stays
          // readable.
          default:
            TProtocolUtil.Skip(iprot, field.Type);
            break;
        }
        iprot.ReadFieldEnd();
      }
      iprot.ReadStructEnd();
    }

    /// <summary>
    /// Emits flagged fields in id order 1 to 5, then Stop. For example, setting only StandUpGSN and
    /// ExitRoom writes ids 1 and 2 and nothing else.
    /// </summary>
    public void Write(TProtocol oprot)
    {
      TStruct struc = new TStruct("Msg_Ntf_StandUp");
      oprot.WriteStructBegin(struc);
      TField field = new TField();
      if (__isset.standUpGSN)
      {
        field.Name = "StandUpGSN";
        field.Type = TType.I64;
        field.ID = 1;
        oprot.WriteFieldBegin(field);
        oprot.WriteI64(StandUpGSN);
        oprot.WriteFieldEnd();
      }
      // ExitRoom is written as a protocol Bool, matching the Bool check that Read uses for id 2.
      if (__isset.exitRoom)
      {
        field.Name = "ExitRoom";
        field.Type = TType.Bool;
        field.ID = 2;
        oprot.WriteFieldBegin(field);
        oprot.WriteBool(ExitRoom);
        oprot.WriteFieldEnd();
      }
      if (__isset.roomBossGSN)
      {
        field.Name = "RoomBossGSN";
        field.Type = TType.I64;
        field.ID = 3;
        oprot.WriteFieldBegin(field);
        oprot.WriteI64(RoomBossGSN);
        oprot.WriteFieldEnd();
      }
      if (__isset.nowDealerGSN)
      {
        field.Name = "NowDealerGSN";
        field.Type = TType.I64;
        field.ID = 4;
        oprot.WriteFieldBegin(field);
        oprot.WriteI64(NowDealerGSN);
        oprot.WriteFieldEnd();
      }
      if (__isset.bettingBossGSN)
      {
        field.Name = "BettingBossGSN";
        field.Type = TType.I64;
        field.ID = 5;
        oprot.WriteFieldBegin(field);
        oprot.WriteI64(BettingBossGSN);
        oprot.WriteFieldEnd();
      }
      oprot.WriteFieldStop();
      oprot.WriteStructEnd();
    }

    /// <summary>
    /// Prints all five values regardless of flags. The bool appears as "True" or "False" and unset
    /// longs as 0.
    /// </summary>
    public override string ToString()
    {
      StringBuilder __sb = new StringBuilder("Msg_Ntf_StandUp(");
      __sb.Append("StandUpGSN: ");
      __sb.Append(StandUpGSN);
      __sb.Append(",ExitRoom: ");
      __sb.Append(ExitRoom);
      __sb.Append(",RoomBossGSN: ");
      __sb.Append(RoomBossGSN);
      __sb.Append(",NowDealerGSN: ");
      __sb.Append(NowDealerGSN);
      __sb.Append(",BettingBossGSN: ");
      __sb.Append(BettingBossGSN);
      __sb.Append(")");
      return __sb.ToString();
    }
  }
}
