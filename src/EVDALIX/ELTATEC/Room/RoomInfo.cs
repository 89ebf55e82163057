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
  /// The room the player joined, with its game rules.
  /// </summary>
  [Serializable]
  public partial class RoomInfo : TBase
  {
    /// <summary>
    /// Wire field 1, a nested struct that is read and written through its own Read and Write. It
    /// stays null until it is assigned or read.
    /// </summary>
    private RoomID _roomID;
    /// <summary>
    /// Wire field 2, a string-to-string map. Read replaces it with a new Dictionary each time the
    /// field arrives.
    /// </summary>
    private Dictionary<string, string> _gameRule;
    /// <summary>
    /// Wire field 3, a string. Assigning null still raises its flag, but Write's null check keeps
    /// it off the wire.
    /// </summary>
    private string _password;

    /// <summary>
    /// Every setter in this class also raises the matching __isset flag. Assigning any value, even
    /// null or a default, marks the field present, and Write uses those flags to decide what to
    /// emit.
    /// </summary>
    public RoomID RoomID
    {
      get
      {
        return _roomID;
      }
      set
      {
        __isset.roomID = true;
        this._roomID = value;
      }
    }

    public Dictionary<string, string> GameRule
    {
      get
      {
        return _gameRule;
      }
      set
      {
        __isset.gameRule = true;
        this._gameRule = value;
      }
    }

    public string Password
    {
      get
      {
        return _password;
      }
      set
      {
        __isset.password = true;
        this._password = value;
      }
    }


    /// <summary>
    /// Presence flags, one per field. Read sets them only through the property setters, so a field
    /// missing from the input keeps its default value and a false flag. The struct is public, so a
    /// caller can clear a flag to leave that field out of the next Write.
    /// </summary>
    public Isset __isset;
    [Serializable]
    public struct Isset
    {
      public bool roomID;
      public bool gameRule;
      public bool password;
    }

    public RoomInfo()
    {
    }

    /// <summary>
    /// Reads fields until the Stop marker, so their order on the wire does not matter. An id other
    /// than 1–3, or a known id with an unexpected wire type, is passed to TProtocolUtil.Skip. That
    /// keeps the stream aligned and leaves the field unset.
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
              // A fresh RoomID replaces any earlier one, so if field 1 repeats only the last copy
              // is kept.
              RoomID = new RoomID();
              RoomID.Read(iprot);
            }
            else
            {
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 2:
            if (field.Type == TType.Map)
            {
              {
                // The map is assigned before its entries are read, so gameRule counts as set even
                // when the map arrives with zero entries.
                GameRule = new Dictionary<string, string>();
                TMap _map1 = iprot.ReadMapBegin();
                for (int _i1 = 0; _i1 < _map1.Count; ++_i1)
                {
                  string _key1;
                  string _val1;
                  _key1 = iprot.ReadString();
                  _val1 = iprot.ReadString();
                  // This uses indexer assignment rather than Add, so a duplicate key overwrites
                  // instead of throwing. For example, entries ("a","1") then ("a","2") leave a →
                  // "2".
                  GameRule[_key1] = _val1;
                }
                iprot.ReadMapEnd();
              }
            }
            else
            {
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 3:
            if (field.Type == TType.String)
            {
              Password = iprot.ReadString();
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
    /// Writes fields in id order, reusing one TField for every header. Each field goes out only
    /// when its flag is set and, for these reference-typed fields, its value is non-null.
    /// </summary>
    public void Write(TProtocol oprot)
    {
      TStruct struc = new TStruct("RoomInfo");
      oprot.WriteStructBegin(struc);
      TField field = new TField();
      if (RoomID != null && __isset.roomID)
      {
        field.Name = "RoomID";
        field.Type = TType.Struct;
        field.ID = 1;
        oprot.WriteFieldBegin(field);
        RoomID.Write(oprot);
        oprot.WriteFieldEnd();
      }
      if (GameRule != null && __isset.gameRule)
      {
        field.Name = "GameRule";
        field.Type = TType.Map;
        field.ID = 2;
        oprot.WriteFieldBegin(field);
        {
          // The count in the map header comes from GameRule.Count, and the loop below must write
          // exactly that many pairs for the reader's loop to stay aligned.
          oprot.WriteMapBegin(new TMap(TType.String, TType.String, GameRule.Count));
          foreach (string _iter2 in GameRule.Keys)
          {
            oprot.WriteString(_iter2);
            // Pairs follow the Dictionary's enumeration order. Read does not depend on that order
            // because it rebuilds a keyed map.
            oprot.WriteString(GameRule[_iter2]);
          }
          oprot.WriteMapEnd();
        }
        oprot.WriteFieldEnd();
      }
      if (Password != null && __isset.password)
      {
        field.Name = "Password";
        field.Type = TType.String;
        field.ID = 3;
        oprot.WriteFieldBegin(field);
        oprot.WriteString(Password);
        oprot.WriteFieldEnd();
      }
      // The Stop marker is what ends Read's field loop on the other side.
      oprot.WriteFieldStop();
      oprot.WriteStructEnd();
    }

    public override string ToString()
    {
      StringBuilder __sb = new StringBuilder("RoomInfo(");
      __sb.Append("RoomID: ");
      __sb.Append(RoomID == null ? "<null>" : RoomID.ToString());
      __sb.Append(",GameRule: ");
      __sb.Append(GameRule == null ? "<null>" : GameRule.ToString());
      __sb.Append(",Password: ");
      // A null Password appends nothing, so the output shows "Password: " followed by ")" rather
      // than "<null>".
      __sb.Append(Password);
      __sb.Append(")");
      return __sb.ToString();
    }
  }
}
