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
  /// The player record saved when standing up.
  /// </summary>
  [Serializable]
  public partial class Msg_PlayerInfoOnStandUpDBSave : TBase
  {
    /// <summary>
    /// _playerInfo is null until assigned or read, and _exitRoom is false until assigned. Their
    /// flags record whether either was set.
    /// </summary>
    private PlayerInfo _playerInfo;
    private bool _exitRoom;

    /// <summary>
    /// The instance passed in is stored as is, not copied. Changes made to it later show up in the
    /// next Write.
    /// </summary>
    public PlayerInfo PlayerInfo
    {
      get
      {
        return _playerInfo;
      }
      set
      {
        __isset.playerInfo = true;
        this._playerInfo = value;
      }
    }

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


    /// <summary>
    /// Write looks at these flags, and at PlayerInfo being non-null, to decide which fields go out.
    /// </summary>
    public Isset __isset;
    [Serializable]
    public struct Isset
    {
      public bool playerInfo;
      public bool exitRoom;
    }

    public Msg_PlayerInfoOnStandUpDBSave()
    {
    }

    /// <summary>
    /// Field 1 must be a Struct and field 2 a Bool; other types and ids are skipped. A present
    /// field 1 always replaces PlayerInfo with a new object and does not fill in an existing one.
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
              // The nested PlayerInfo.Read consumes its own fields through its inner Stop before
              // control returns to this loop.
              PlayerInfo = new PlayerInfo();
              PlayerInfo.Read(iprot);
            }
            else
            {
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 2:
            if (field.Type == TType.Bool)
            {
              ExitRoom = iprot.ReadBool();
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
    /// Writes PlayerInfo, then ExitRoom, then Stop. A flagged but null PlayerInfo is left out, so
    /// the output can carry only ExitRoom.
    /// </summary>
    public void Write(TProtocol oprot)
    {
      TStruct struc = new TStruct("Msg_PlayerInfoOnStandUpDBSave");
      oprot.WriteStructBegin(struc);
      TField field = new TField();
      if (PlayerInfo != null && __isset.playerInfo)
      {
        field.Name = "PlayerInfo";
        field.Type = TType.Struct;
        field.ID = 1;
        oprot.WriteFieldBegin(field);
        PlayerInfo.Write(oprot);
        oprot.WriteFieldEnd();
      }
      if (__isset.exitRoom)
      {
        field.Name = "ExitRoom";
        field.Type = TType.Bool;
        field.ID = 2;
        oprot.WriteFieldBegin(field);
        oprot.WriteBool(ExitRoom);
        oprot.WriteFieldEnd();
      }
      oprot.WriteFieldStop();
      oprot.WriteStructEnd();
    }

    public override string ToString()
    {
      StringBuilder __sb = new StringBuilder("Msg_PlayerInfoOnStandUpDBSave(");
      __sb.Append("PlayerInfo: ");
      // This null guard lets logging work when no PlayerInfo was received.
      __sb.Append(PlayerInfo == null ? "<null>" : PlayerInfo.ToString());
      __sb.Append(",ExitRoom: ");
      __sb.Append(ExitRoom);
      __sb.Append(")");
      return __sb.ToString();
    }
  }
}
