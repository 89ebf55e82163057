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
  /// A seated player: user record, seat, player state and exit reservation.
  /// </summary>
  [Serializable]
  public partial class PlayerInfo : TBase
  {
    /// <summary>
    /// _gameUserInfo is null until set. Seat, State and Exit_Regist default to 0, so an unsent seat
    /// reads as 0 and only __isset.seat shows it was never received.
    /// </summary>
    private GameUserInfo _gameUserInfo;
    private int _seat;
    private int _state;
    private int _exit_Regist;

    public GameUserInfo GameUserInfo
    {
      get
      {
        return _gameUserInfo;
      }
      set
      {
        __isset.gameUserInfo = true;
        this._gameUserInfo = value;
      }
    }

    /// <summary>
    /// No range check is made. Any int, such as -1, is stored, flagged and written back unchanged.
    /// </summary>
    public int Seat
    {
      get
      {
        return _seat;
      }
      set
      {
        __isset.seat = true;
        this._seat = value;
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

    public int Exit_Regist
    {
      get
      {
        return _exit_Regist;
      }
      set
      {
        __isset.exit_Regist = true;
        this._exit_Regist = value;
      }
    }


    /// <summary>
    /// Write chooses fields from these flags, and for GameUserInfo also from a non-null check. A
    /// seat of 0 that is flagged is sent, while one that is not flagged is not.
    /// </summary>
    public Isset __isset;
    [Serializable]
    public struct Isset
    {
      public bool gameUserInfo;
      public bool seat;
      public bool state;
      public bool exit_Regist;
    }

    public PlayerInfo()
    {
    }

    /// <summary>
    /// Field 1 needs a Struct and fields 2 to 4 need I32. A mismatched type or unknown id is
    /// skipped. Reading into an existing instance leaves absent fields with their earlier values
    /// and flags.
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
            if (field.Type == TType.Struct)
            {
              // Field 1 always gets a new GameUserInfo object, which reads its own fields up to
              // its inner Stop before control comes back here.
              GameUserInfo = new GameUserInfo();
              GameUserInfo.Read(iprot);
            }
            else
            {
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 2:
            if (field.Type == TType.I32)
            {
              Seat = iprot.ReadI32();
            }
            else
            {
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 3:
            if (field.Type == TType.I32)
            {
              State = iprot.ReadI32();
            }
            else
            {
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 4:
            if (field.Type == TType.I32)
            {
              Exit_Regist = iprot.ReadI32();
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
    /// Emits flagged fields in id order 1 to 4, then Stop. This is the struct that
    /// Msg_PlayerInfo_OnSitDown and Msg_PlayerInfoOnStandUpDBSave nest as their field 1.
    /// </summary>
    public void Write(TProtocol oprot)
    {
      TStruct struc = new TStruct("PlayerInfo");
      oprot.WriteStructBegin(struc);
      TField field = new TField();
      // Both conditions are needed: without the null check, GameUserInfo.Write would be called on
      // null for a flagged null value.
      if (GameUserInfo != null && __isset.gameUserInfo)
      {
        field.Name = "GameUserInfo";
        field.Type = TType.Struct;
        field.ID = 1;
        oprot.WriteFieldBegin(field);
        GameUserInfo.Write(oprot);
        oprot.WriteFieldEnd();
      }
      if (__isset.seat)
      {
        field.Name = "Seat";
        field.Type = TType.I32;
        field.ID = 2;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32(Seat);
        oprot.WriteFieldEnd();
      }
      if (__isset.state)
      {
        field.Name = "State";
        field.Type = TType.I32;
        field.ID = 3;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32(State);
        oprot.WriteFieldEnd();
      }
      if (__isset.exit_Regist)
      {
        field.Name = "Exit_Regist";
        field.Type = TType.I32;
        field.ID = 4;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32(Exit_Regist);
        oprot.WriteFieldEnd();
      }
      oprot.WriteFieldStop();
      oprot.WriteStructEnd();
    }

    /// <summary>
    /// All four values print regardless of flags. An unset GameUserInfo shows "&lt;null&gt;" and
    /// unset ints show 0.
    /// </summary>
    public override string ToString()
    {
      StringBuilder __sb = new StringBuilder("PlayerInfo(");
      __sb.Append("GameUserInfo: ");
      __sb.Append(GameUserInfo == null ? "<null>" : GameUserInfo.ToString());
      __sb.Append(",Seat: ");
      __sb.Append(Seat);
      __sb.Append(",State: ");
      __sb.Append(State);
      __sb.Append(",Exit_Regist: ");
      __sb.Append(Exit_Regist);
      __sb.Append(")");
      return __sb.ToString();
    }
  }
}
