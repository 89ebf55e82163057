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
  /// Answer to a bonus-game pick: the board, the group and stage reached and the accumulated loot, multiplier and strikes.
  /// </summary>
  [Serializable]
  public partial class SlotMachineG0_BonusGameAns : TBase
  {
    /// <summary>
    /// Every field starts at 0 or null, and Write sends it only once its property has been assigned
    /// and the matching __isset flag raised.
    /// </summary>
    private int _errorCode;
    private int _state;
    private int _itemIndex;
    /// <summary>
    /// This is held by reference; Read replaces it with a new list each time id 4 appears.
    /// </summary>
    private List<SlotMachineG0_BonusItem> _resultItems;
    private int _bonusGameGroup;
    private int _bonusGameStage;
    /// <summary>
    /// _bonusGameAccLoot and _playerMoney are the two 64-bit fields, matched against I64 in both
    /// Read and Write.
    /// </summary>
    private long _bonusGameAccLoot;
    private int _bonusGameAccMultiplier;
    private int _bonusGameAccStrikes;
    private long _playerMoney;

    public int ErrorCode
    {
      get
      {
        return _errorCode;
      }
      set
      {
        // The flag goes up on any assignment, so an explicit ErrorCode = 0 is still written as
        // field 1.
        __isset.errorCode = true;
        this._errorCode = value;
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

    public int ItemIndex
    {
      get
      {
        return _itemIndex;
      }
      set
      {
        __isset.itemIndex = true;
        this._itemIndex = value;
      }
    }

    public List<SlotMachineG0_BonusItem> ResultItems
    {
      get
      {
        return _resultItems;
      }
      set
      {
        // The list reference is stored without copying, so items added through the getter
        // afterwards are what Write sends.
        __isset.resultItems = true;
        this._resultItems = value;
      }
    }

    public int BonusGameGroup
    {
      get
      {
        return _bonusGameGroup;
      }
      set
      {
        __isset.bonusGameGroup = true;
        this._bonusGameGroup = value;
      }
    }

    public int BonusGameStage
    {
      get
      {
        return _bonusGameStage;
      }
      set
      {
        __isset.bonusGameStage = true;
        this._bonusGameStage = value;
      }
    }

    public long BonusGameAccLoot
    {
      get
      {
        return _bonusGameAccLoot;
      }
      set
      {
        __isset.bonusGameAccLoot = true;
        this._bonusGameAccLoot = value;
      }
    }

    public int BonusGameAccMultiplier
    {
      get
      {
        return _bonusGameAccMultiplier;
      }
      set
      {
        __isset.bonusGameAccMultiplier = true;
        this._bonusGameAccMultiplier = value;
      }
    }

    public int BonusGameAccStrikes
    {
      get
      {
        return _bonusGameAccStrikes;
      }
      set
      {
        __isset.bonusGameAccStrikes = true;
        this._bonusGameAccStrikes = value;
      }
    }

    public long PlayerMoney
    {
      get
      {
        return _playerMoney;
      }
      set
      {
        __isset.playerMoney = true;
        this._playerMoney = value;
      }
    }


    /// <summary>
    /// The flags are public; lowering one leaves its field out of Write without clearing the value.
    /// </summary>
    public Isset __isset;
    [Serializable]
    public struct Isset
    {
      public bool errorCode;
      public bool state;
      public bool itemIndex;
      public bool resultItems;
      public bool bonusGameGroup;
      public bool bonusGameStage;
      public bool bonusGameAccLoot;
      public bool bonusGameAccMultiplier;
      public bool bonusGameAccStrikes;
      public bool playerMoney;
    }

    /// <summary>
    /// A new instance has every flag false and writes as an empty struct containing only the stop
    /// marker.
    /// </summary>
    public SlotMachineG0_BonusGameAns()
    {
    }

    /// <summary>
    /// Any field order is accepted. Known ids are taken only with the expected wire type and stored
    /// through the properties; unknown ids and wrong types are skipped whole. Fields not sent keep
    /// their earlier values and flags.
    /// </summary>
    public void Read(TProtocol iprot)
    {
      TField field;
      iprot.ReadStructBegin();
      while (true)
      {
        field = iprot.ReadFieldBegin();
        // Stop is this loop's only exit.
        if (field.Type == TType.Stop)
        {
          break;
        }
        switch (field.ID)
        {
          case 1:
            if (field.Type == TType.I32)
            {
              ErrorCode = iprot.ReadI32();
            }
            else
            {
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 2:
            // State is accepted only as I32. Any other type under id 2 is skipped and State is
            // left as it was.
            if (field.Type == TType.I32)
            {
              State = iprot.ReadI32();
            }
            else
            {
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 3:
            if (field.Type == TType.I32)
            {
              ItemIndex = iprot.ReadI32();
            }
            else
            {
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 4:
            if (field.Type == TType.List)
            {
              {
                // A new list is built each time, so a repeated id 4 keeps only the last one. A
                // count of 0 gives an empty list, not null.
                ResultItems = new List<SlotMachineG0_BonusItem>();
                TList _list1 = iprot.ReadListBegin();
                // For a header count of 3, three SlotMachineG0_BonusItem objects are created, each
                // reading itself from the stream and appended in wire order.
                for (int _i1 = 0; _i1 < _list1.Count; ++_i1)
                {
                  SlotMachineG0_BonusItem _elem1;
                  // A fresh object for each element keeps the entries independent of one another.
                  _elem1 = new SlotMachineG0_BonusItem();
                  _elem1.Read(iprot);
                  ResultItems.Add(_elem1);
                }
                iprot.ReadListEnd();
              }
            }
            else
            {
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 5:
            if (field.Type == TType.I32)
            {
              BonusGameGroup = iprot.ReadI32();
            }
            else
            {
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 6:
            if (field.Type == TType.I32)
            {
              BonusGameStage = iprot.ReadI32();
            }
            else
            {
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 7:
            // The accumulated loot must arrive as I64; an I32 under id 7 is skipped, not widened.
            if (field.Type == TType.I64)
            {
              BonusGameAccLoot = iprot.ReadI64();
            }
            else
            {
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 8:
            if (field.Type == TType.I32)
            {
              BonusGameAccMultiplier = iprot.ReadI32();
            }
            else
            {
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 9:
            if (field.Type == TType.I32)
            {
              BonusGameAccStrikes = iprot.ReadI32();
            }
            else
            {
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 10:
            // The same 64-bit rule holds for PlayerMoney under id 10.
            if (field.Type == TType.I64)
            {
              PlayerMoney = iprot.ReadI64();
            }
            else
            {
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          default:
            // Ids outside 1 to 10 are skipped whole, so extra fields do not break decoding.
            TProtocolUtil.Skip(iprot, field.Type);
            break;
        }
        // This closes every field, including skipped ones, before the next header is read.
        iprot.ReadFieldEnd();
      }
      iprot.ReadStructEnd();
    }

    /// <summary>
    /// Flagged fields are emitted in ascending id order 1 to 10, followed by the stop marker. Field
    /// names are passed to the protocol, but with the binary protocol only type and id go on the
    /// wire.
    /// </summary>
    public void Write(TProtocol oprot)
    {
      TStruct struc = new TStruct("SlotMachineG0_BonusGameAns");
      oprot.WriteStructBegin(struc);
      // One TField is refilled for each field, so each block sets Name, Type and ID.
      TField field = new TField();
      if (__isset.errorCode)
      {
        field.Name = "ErrorCode";
        field.Type = TType.I32;
        field.ID = 1;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32(ErrorCode);
        oprot.WriteFieldEnd();
      }
      if (__isset.state)
      {
        field.Name = "State";
        field.Type = TType.I32;
        field.ID = 2;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32(State);
        oprot.WriteFieldEnd();
      }
      if (__isset.itemIndex)
      {
        field.Name = "ItemIndex";
        field.Type = TType.I32;
        field.ID = 3;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32(ItemIndex);
        oprot.WriteFieldEnd();
      }
      // An assigned null list raises the flag but is omitted here; an empty list is written with
      // count 0.
      if (ResultItems != null && __isset.resultItems)
      {
        field.Name = "ResultItems";
        field.Type = TType.List;
        field.ID = 4;
        oprot.WriteFieldBegin(field);
        {
          // The header announces Struct elements and the count, and the loop then calls each
          // item's Write once, in list order.
          oprot.WriteListBegin(new TList(TType.Struct, ResultItems.Count));
          foreach (SlotMachineG0_BonusItem _iter2 in ResultItems)
          {
            _iter2.Write(oprot);
          }
          oprot.WriteListEnd();
        }
        oprot.WriteFieldEnd();
      }
      if (__isset.bonusGameGroup)
      {
        field.Name = "BonusGameGroup";
        field.Type = TType.I32;
        field.ID = 5;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32(BonusGameGroup);
        oprot.WriteFieldEnd();
      }
      if (__isset.bonusGameStage)
      {
        field.Name = "BonusGameStage";
        field.Type = TType.I32;
        field.ID = 6;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32(BonusGameStage);
        oprot.WriteFieldEnd();
      }
      if (__isset.bonusGameAccLoot)
      {
        field.Name = "BonusGameAccLoot";
        field.Type = TType.I64;
        field.ID = 7;
        oprot.WriteFieldBegin(field);
        oprot.WriteI64(BonusGameAccLoot);
        oprot.WriteFieldEnd();
      }
      if (__isset.bonusGameAccMultiplier)
      {
        field.Name = "BonusGameAccMultiplier";
        field.Type = TType.I32;
        field.ID = 8;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32(BonusGameAccMultiplier);
        oprot.WriteFieldEnd();
      }
      if (__isset.bonusGameAccStrikes)
      {
        field.Name = "BonusGameAccStrikes";
        field.Type = TType.I32;
        field.ID = 9;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32(BonusGameAccStrikes);
        oprot.WriteFieldEnd();
      }
      if (__isset.playerMoney)
      {
        field.Name = "PlayerMoney";
        field.Type = TType.I64;
        field.ID = 10;
        oprot.WriteFieldBegin(field);
        oprot.WriteI64(PlayerMoney);
        oprot.WriteFieldEnd();
      }
      // The stop marker ends the reading side's field loop for this struct.
      oprot.WriteFieldStop();
      oprot.WriteStructEnd();
    }

    /// <summary>
    /// All ten fields print regardless of flags, so unset ones show 0. ResultItems shows List's
    /// type name, not its items.
    /// </summary>
    public override string ToString()
    {
      StringBuilder __sb = new StringBuilder("SlotMachineG0_BonusGameAns(");
      __sb.Append("ErrorCode: ");
      __sb.Append(ErrorCode);
      __sb.Append(",State: ");
      __sb.Append(State);
      __sb.Append(",ItemIndex: ");
      __sb.Append(ItemIndex);
      __sb.Append(",ResultItems: ");
      __sb.Append(ResultItems == null ? "<null>" : ResultItems.ToString());
      __sb.Append(",BonusGameGroup: ");
      __sb.Append(BonusGameGroup);
      __sb.Append(",BonusGameStage: ");
      __sb.Append(BonusGameStage);
      __sb.Append(",BonusGameAccLoot: ");
      __sb.Append(BonusGameAccLoot);
      __sb.Append(",BonusGameAccMultiplier: ");
      __sb.Append(BonusGameAccMultiplier);
      __sb.Append(",BonusGameAccStrikes: ");
      __sb.Append(BonusGameAccStrikes);
      __sb.Append(",PlayerMoney: ");
      __sb.Append(PlayerMoney);
      __sb.Append(")");
      return __sb.ToString();
    }
  }
}
