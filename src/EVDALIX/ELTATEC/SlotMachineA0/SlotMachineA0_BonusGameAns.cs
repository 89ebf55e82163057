/**
 * Thrift message of the game protocol (sync TBinaryProtocol struct).
 * Field ids are this project's own; the stand-in server uses this class, so both sides agree.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Thrift.Protocol;

namespace EVDALIX.ELTATEC.SlotMachineA0
{
  /// <summary>
  /// Answer to a bonus-game pick.
  /// </summary>
  [Serializable]
  public partial class SlotMachineA0_BonusGameAns : TBase
  {
    /// <summary>
    /// Wire field 1, an I32. It is 0 until it is set or read.
    /// </summary>
    private int _errorCode;
    /// <summary>
    /// Wire field 2, an I32.
    /// </summary>
    private int _state;
    /// <summary>
    /// Wire field 3, an I32.
    /// </summary>
    private int _itemIndex;
    /// <summary>
    /// Wire field 4, a list of BonusItem structs. Read assigns a new list each time the field
    /// arrives, and each element decodes itself via SlotMachineA0_BonusItem.Read.
    /// </summary>
    private List<SlotMachineA0_BonusItem> _resultItems;
    /// <summary>
    /// Wire field 5, an I32.
    /// </summary>
    private int _bonusGameStage;
    /// <summary>
    /// Wire field 6, an I64.
    /// </summary>
    private long _bonusGameAccMoney;
    /// <summary>
    /// Wire field 7, an I32. Its reader accepts only the I32 wire type, unlike the I64 money fields
    /// around it.
    /// </summary>
    private int _bonusGameAccMultiple;
    /// <summary>
    /// Wire field 8, an I64.
    /// </summary>
    private long _bonusGameFinalRewardMoney;
    /// <summary>
    /// Wire field 9, an I64.
    /// </summary>
    private long _playerMoney;

    public int ErrorCode
    {
      get
      {
        return _errorCode;
      }
      set
      {
        // Each setter raises its flag. Write sends the value fields purely on these flags, so an
        // explicit 0 is sent while a field never assigned is not.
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

    public List<SlotMachineA0_BonusItem> ResultItems
    {
      get
      {
        return _resultItems;
      }
      set
      {
        __isset.resultItems = true;
        this._resultItems = value;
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

    public long BonusGameAccMoney
    {
      get
      {
        return _bonusGameAccMoney;
      }
      set
      {
        __isset.bonusGameAccMoney = true;
        this._bonusGameAccMoney = value;
      }
    }

    public int BonusGameAccMultiple
    {
      get
      {
        return _bonusGameAccMultiple;
      }
      set
      {
        __isset.bonusGameAccMultiple = true;
        this._bonusGameAccMultiple = value;
      }
    }

    public long BonusGameFinalRewardMoney
    {
      get
      {
        return _bonusGameFinalRewardMoney;
      }
      set
      {
        __isset.bonusGameFinalRewardMoney = true;
        this._bonusGameFinalRewardMoney = value;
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
    /// One presence flag per field, all false on construction. Read raises them only for fields
    /// that arrive with the expected wire type.
    /// </summary>
    public Isset __isset;
    [Serializable]
    public struct Isset
    {
      public bool errorCode;
      public bool state;
      public bool itemIndex;
      public bool resultItems;
      public bool bonusGameStage;
      public bool bonusGameAccMoney;
      public bool bonusGameAccMultiple;
      public bool bonusGameFinalRewardMoney;
      public bool playerMoney;
    }

    public SlotMachineA0_BonusGameAns()
    {
    }

    /// <summary>
    /// Loops until Stop, so fields may arrive in any order. Ids 1, 2, 3, 5 and 7 are accepted as
    /// I32, ids 6, 8 and 9 as I64, and id 4 as a list. An unknown id, or a known id with another
    /// wire type, goes to TProtocolUtil.Skip, which leaves that property at its default and its
    /// flag false.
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
              ErrorCode = iprot.ReadI32();
            }
            else
            {
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 2:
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
                // The list is assigned before its elements are read, so resultItems is marked set
                // even for a zero-length list.
                ResultItems = new List<SlotMachineA0_BonusItem>();
                TList _list1 = iprot.ReadListBegin();
                // Reads exactly the element count from the list header. Each element is a new
                // BonusItem that consumes its own fields up to its Stop marker, so the outer
                // stream stays aligned.
                for (int _i1 = 0; _i1 < _list1.Count; ++_i1)
                {
                  SlotMachineA0_BonusItem _elem1;
                  _elem1 = new SlotMachineA0_BonusItem();
                  _elem1.Read(iprot);
                  ResultItems.Add(_elem1);
                }
                // Must follow the element loop so the protocol closes the list before the next
                // field header is read.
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
              BonusGameStage = iprot.ReadI32();
            }
            else
            {
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 6:
            if (field.Type == TType.I64)
            {
              BonusGameAccMoney = iprot.ReadI64();
            }
            else
            {
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 7:
            if (field.Type == TType.I32)
            {
              BonusGameAccMultiple = iprot.ReadI32();
            }
            else
            {
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 8:
            if (field.Type == TType.I64)
            {
              BonusGameFinalRewardMoney = iprot.ReadI64();
            }
            else
            {
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 9:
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
            TProtocolUtil.Skip(iprot, field.Type);
            break;
        }
        iprot.ReadFieldEnd();
      }
      iprot.ReadStructEnd();
    }

    /// <summary>
    /// Writes fields in id order 1–9 using one reused TField. Value-typed fields depend only on
    /// their flag; ResultItems also needs a non-null list.
    /// </summary>
    public void Write(TProtocol oprot)
    {
      TStruct struc = new TStruct("SlotMachineA0_BonusGameAns");
      oprot.WriteStructBegin(struc);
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
      // Setting ResultItems to null raises its flag, but this check still omits the field. A
      // reader then leaves its own ResultItems null.
      if (ResultItems != null && __isset.resultItems)
      {
        field.Name = "ResultItems";
        field.Type = TType.List;
        field.ID = 4;
        oprot.WriteFieldBegin(field);
        {
          // Writes the list header with the element count before any element. For two items this
          // writes TList(Struct, 2) followed by each item's full struct, which is exactly what
          // Read's counted loop expects.
          oprot.WriteListBegin(new TList(TType.Struct, ResultItems.Count));
          foreach (SlotMachineA0_BonusItem _iter2 in ResultItems)
          {
            // Each element writes its own struct begin, flagged fields and Stop marker.
            _iter2.Write(oprot);
          }
          oprot.WriteListEnd();
        }
        oprot.WriteFieldEnd();
      }
      if (__isset.bonusGameStage)
      {
        field.Name = "BonusGameStage";
        field.Type = TType.I32;
        field.ID = 5;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32(BonusGameStage);
        oprot.WriteFieldEnd();
      }
      if (__isset.bonusGameAccMoney)
      {
        field.Name = "BonusGameAccMoney";
        field.Type = TType.I64;
        field.ID = 6;
        oprot.WriteFieldBegin(field);
        oprot.WriteI64(BonusGameAccMoney);
        oprot.WriteFieldEnd();
      }
      if (__isset.bonusGameAccMultiple)
      {
        field.Name = "BonusGameAccMultiple";
        field.Type = TType.I32;
        field.ID = 7;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32(BonusGameAccMultiple);
        oprot.WriteFieldEnd();
      }
      if (__isset.bonusGameFinalRewardMoney)
      {
        field.Name = "BonusGameFinalRewardMoney";
        field.Type = TType.I64;
        field.ID = 8;
        oprot.WriteFieldBegin(field);
        oprot.WriteI64(BonusGameFinalRewardMoney);
        oprot.WriteFieldEnd();
      }
      if (__isset.playerMoney)
      {
        field.Name = "PlayerMoney";
        field.Type = TType.I64;
        field.ID = 9;
        oprot.WriteFieldBegin(field);
        oprot.WriteI64(PlayerMoney);
        oprot.WriteFieldEnd();
      }
      // The Stop marker ends Read's loop on the receiving side.
      oprot.WriteFieldStop();
      oprot.WriteStructEnd();
    }

    public override string ToString()
    {
      StringBuilder __sb = new StringBuilder("SlotMachineA0_BonusGameAns(");
      __sb.Append("ErrorCode: ");
      __sb.Append(ErrorCode);
      __sb.Append(",State: ");
      __sb.Append(State);
      __sb.Append(",ItemIndex: ");
      __sb.Append(ItemIndex);
      __sb.Append(",ResultItems: ");
      // A null list prints "<null>". Value-typed fields below print their stored value, which is 0
      // when unset.
      __sb.Append(ResultItems == null ? "<null>" : ResultItems.ToString());
      __sb.Append(",BonusGameStage: ");
      __sb.Append(BonusGameStage);
      __sb.Append(",BonusGameAccMoney: ");
      __sb.Append(BonusGameAccMoney);
      __sb.Append(",BonusGameAccMultiple: ");
      __sb.Append(BonusGameAccMultiple);
      __sb.Append(",BonusGameFinalRewardMoney: ");
      __sb.Append(BonusGameFinalRewardMoney);
      __sb.Append(",PlayerMoney: ");
      __sb.Append(PlayerMoney);
      __sb.Append(")");
      return __sb.ToString();
    }
  }
}
