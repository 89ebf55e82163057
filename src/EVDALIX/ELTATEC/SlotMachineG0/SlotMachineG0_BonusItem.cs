/**
 * Thrift message of the game protocol (sync TBinaryProtocol struct).
 * Field ids are this project's own; the stand-in server uses this class, so both sides agree.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Thrift.Protocol;

namespace EVDALIX.ELTATEC.SlotMachineG0
{
  /// <summary>
  /// A tile of the bonus-game board; Type is a BonusType (0 while hidden), Reward a multiple of the total bet (or the multiplier), Description the symbol the client showed on it.
  /// </summary>
  [Serializable]
  public partial class SlotMachineG0_BonusItem : TBase
  {
    /// <summary>
    /// All four start at defaults; Type and Reward read as 0 until assigned, and only assigned ones
    /// (per __isset) go on the wire.
    /// </summary>
    private int _index;
    private int _type;
    private int _reward;
    private string _description;

    public int Index
    {
      get
      {
        return _index;
      }
      set
      {
        __isset.index = true;
        this._index = value;
      }
    }

    public int Type
    {
      get
      {
        return _type;
      }
      // Setting Type, even to 0, raises its flag, so Write then sends an explicit 0 rather than
      // leaving the field out.
      set
      {
        __isset.type = true;
        this._type = value;
      }
    }

    public int Reward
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

    public string Description
    {
      get
      {
        return _description;
      }
      set
      {
        __isset.description = true;
        this._description = value;
      }
    }


    /// <summary>
    /// Write checks only these flags for the three int fields, so a receiver tells an absent Reward
    /// from a sent 0 only by reading reward here.
    /// </summary>
    public Isset __isset;
    [Serializable]
    public struct Isset
    {
      public bool index;
      public bool type;
      public bool reward;
      public bool description;
    }

    public SlotMachineG0_BonusItem()
    {
    }

    /// <summary>
    /// Loops field by field until Stop. Ids 1 to 3 must arrive as I32 and id 4 as String, otherwise
    /// the value is skipped whole and the property keeps what it held. Nothing is cleared
    /// beforehand, so a reused instance keeps fields the new input lacks.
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
        // Dispatch is by numeric id only; TBinaryProtocol does not carry the field names that
        // Write puts in TField.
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
            if (field.Type == TType.I32)
            {
              Type = iprot.ReadI32();
            }
            else
            {
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 3:
            if (field.Type == TType.I32)
            {
              Reward = iprot.ReadI32();
            }
            else
            {
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 4:
            if (field.Type == TType.String)
            {
              Description = iprot.ReadString();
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
        // Closes every field, handled or skipped, keeping the field framing balanced before the
        // next ReadFieldBegin.
        iprot.ReadFieldEnd();
      }
      iprot.ReadStructEnd();
    }

    /// <summary>
    /// Writes flagged fields in id order 1 to 4, then Stop. Example: an item with Index 2 and Type
    /// 0 assigned but Reward never assigned sends ids 1 and 2 only. The reader then has Reward 0
    /// with its flag false.
    /// </summary>
    public void Write(TProtocol oprot)
    {
      TStruct struc = new TStruct("SlotMachineG0_BonusItem");
      oprot.WriteStructBegin(struc);
      TField field = new TField();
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
        field.Type = TType.I32;
        field.ID = 2;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32(Type);
        oprot.WriteFieldEnd();
      }
      if (__isset.reward)
      {
        field.Name = "Reward";
        field.Type = TType.I32;
        field.ID = 3;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32(Reward);
        oprot.WriteFieldEnd();
      }
      // Both conditions matter: a flagged but null Description is left out instead of being passed
      // to WriteString.
      if (Description != null && __isset.description)
      {
        field.Name = "Description";
        field.Type = TType.String;
        field.ID = 4;
        oprot.WriteFieldBegin(field);
        oprot.WriteString(Description);
        oprot.WriteFieldEnd();
      }
      oprot.WriteFieldStop();
      oprot.WriteStructEnd();
    }

    /// <summary>
    /// Shows current values even when unflagged, so Type and Reward print 0 whether they were sent
    /// or not.
    /// </summary>
    public override string ToString()
    {
      StringBuilder __sb = new StringBuilder("SlotMachineG0_BonusItem(");
      __sb.Append("Index: ");
      __sb.Append(Index);
      __sb.Append(",Type: ");
      __sb.Append(Type);
      __sb.Append(",Reward: ");
      __sb.Append(Reward);
      __sb.Append(",Description: ");
      __sb.Append(Description);
      __sb.Append(")");
      return __sb.ToString();
    }
  }
}
