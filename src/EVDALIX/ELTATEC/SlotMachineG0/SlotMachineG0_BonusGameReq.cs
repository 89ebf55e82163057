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
  /// A bonus-game pick (client to server); Bypass marks a tile that only shows a symbol and reveals nothing.
  /// </summary>
  [Serializable]
  public partial class SlotMachineG0_BonusGameReq : TBase
  {
    /// <summary>
    /// Backing fields start at the type defaults (0, null, false). Write sends a field only after
    /// its setter has raised the matching __isset flag, and Read assigns through those setters.
    /// </summary>
    private int _index;
    private string _description;
    private bool _bypass;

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

    public string Description
    {
      get
      {
        return _description;
      }
      // Assigning null still marks description as set, but Write leaves the field out while it
      // holds null.
      set
      {
        __isset.description = true;
        this._description = value;
      }
    }

    public bool Bypass
    {
      get
      {
        return _bypass;
      }
      set
      {
        __isset.bypass = true;
        this._bypass = value;
      }
    }


    /// <summary>
    /// Public and mutable: flipping a flag here changes whether Write sends a field without
    /// touching its value, and that flag is what separates an unset Bypass from Bypass = false.
    /// </summary>
    public Isset __isset;
    [Serializable]
    public struct Isset
    {
      public bool index;
      public bool description;
      public bool bypass;
    }

    public SlotMachineG0_BonusGameReq()
    {
    }

    /// <summary>
    /// Reads fields in any order until the Stop marker. An unknown id, or a known id with another
    /// wire type, is skipped, and its property keeps its earlier value and flag. Nothing is cleared
    /// first, so reusing an instance carries over fields the new input lacks.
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
            if (field.Type == TType.String)
            {
              Description = iprot.ReadString();
            }
            else
            {
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 3:
            if (field.Type == TType.Bool)
            {
              Bypass = iprot.ReadBool();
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
        // Runs for every consumed field, skipped ones included, so each ReadFieldBegin has its
        // matching end.
        iprot.ReadFieldEnd();
      }
      iprot.ReadStructEnd();
    }

    /// <summary>
    /// Emits flagged fields in id order 1 to 3, then Stop. Example: with only Index = 5 set, the
    /// output is field 1 (I32 5) followed by Stop, and the reader sees Bypass false with its flag
    /// unset.
    /// </summary>
    public void Write(TProtocol oprot)
    {
      TStruct struc = new TStruct("SlotMachineG0_BonusGameReq");
      oprot.WriteStructBegin(struc);
      // One TField is reused; each branch overwrites Name, Type and ID before WriteFieldBegin.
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
      if (Description != null && __isset.description)
      {
        field.Name = "Description";
        field.Type = TType.String;
        field.ID = 2;
        oprot.WriteFieldBegin(field);
        oprot.WriteString(Description);
        oprot.WriteFieldEnd();
      }
      if (__isset.bypass)
      {
        field.Name = "Bypass";
        field.Type = TType.Bool;
        field.ID = 3;
        oprot.WriteFieldBegin(field);
        oprot.WriteBool(Bypass);
        oprot.WriteFieldEnd();
      }
      oprot.WriteFieldStop();
      oprot.WriteStructEnd();
    }

    /// <summary>
    /// Prints current values whether flagged or not, so an unset Index shows 0 and a null
    /// Description appends nothing.
    /// </summary>
    public override string ToString()
    {
      StringBuilder __sb = new StringBuilder("SlotMachineG0_BonusGameReq(");
      __sb.Append("Index: ");
      __sb.Append(Index);
      __sb.Append(",Description: ");
      __sb.Append(Description);
      __sb.Append(",Bypass: ");
      __sb.Append(Bypass);
      __sb.Append(")");
      return __sb.ToString();
    }
  }
}
