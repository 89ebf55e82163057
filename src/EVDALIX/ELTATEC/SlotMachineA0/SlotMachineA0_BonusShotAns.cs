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
  /// Answer to a bonus-shot pick.
  /// </summary>
  [Serializable]
  public partial class SlotMachineA0_BonusShotAns : TBase
  {
    /// <summary>
    /// Backing fields hold the values. Writing them directly skips the matching __isset flag, so
    /// Write would leave that field out.
    /// </summary>
    private int _errorCode;
    private int _state;
    private SlotMachineA0_BonusItem _selectedItem;
    private List<SlotMachineA0_BonusItem> _resultItems;
    private int _bonusShotCount;
    private long _bonusShotReward;
    private int _freeSpinCount;
    private long _freeSpinAccMoney;
    private long _playerMoney;

    /// <summary>
    /// Every setter raises its flag even for a default value. Assigning ErrorCode = 0 makes Write
    /// emit field 1 with value 0, while never assigning it leaves field 1 out entirely.
    /// </summary>
    public int ErrorCode
    {
      get
      {
        return _errorCode;
      }
      set
      {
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

    /// <summary>
    /// The setter keeps the given reference as it is, so later changes to that BonusItem object
    /// show up in the next Write.
    /// </summary>
    public SlotMachineA0_BonusItem SelectedItem
    {
      get
      {
        return _selectedItem;
      }
      set
      {
        __isset.selectedItem = true;
        this._selectedItem = value;
      }
    }

    /// <summary>
    /// The list is stored by reference, not copied, so adding to it after assignment changes what
    /// Write sends. Assigning null still sets the flag, but Write then skips field 4 because it
    /// also checks for null.
    /// </summary>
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

    public int BonusShotCount
    {
      get
      {
        return _bonusShotCount;
      }
      set
      {
        __isset.bonusShotCount = true;
        this._bonusShotCount = value;
      }
    }

    public long BonusShotReward
    {
      get
      {
        return _bonusShotReward;
      }
      set
      {
        __isset.bonusShotReward = true;
        this._bonusShotReward = value;
      }
    }

    public int FreeSpinCount
    {
      get
      {
        return _freeSpinCount;
      }
      set
      {
        __isset.freeSpinCount = true;
        this._freeSpinCount = value;
      }
    }

    public long FreeSpinAccMoney
    {
      get
      {
        return _freeSpinAccMoney;
      }
      set
      {
        __isset.freeSpinAccMoney = true;
        this._freeSpinAccMoney = value;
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
    /// Tracks which fields were assigned, either by a setter or by Read. Write consults it and
    /// ToString does not. Being a public struct field, it can be cleared directly to stop a field
    /// from being sent.
    /// </summary>
    public Isset __isset;
    [Serializable]
    public struct Isset
    {
      public bool errorCode;
      public bool state;
      public bool selectedItem;
      public bool resultItems;
      public bool bonusShotCount;
      public bool bonusShotReward;
      public bool freeSpinCount;
      public bool freeSpinAccMoney;
      public bool playerMoney;
    }

    /// <summary>
    /// All flags start false, so a fresh instance written without any assignment produces only the
    /// field stop marker.
    /// </summary>
    public SlotMachineA0_BonusShotAns()
    {
    }

    /// <summary>
    /// Fills this object from the protocol stream one field at a time, and fields may arrive in any
    /// order. Nothing is reset first, so a field absent from the input keeps whatever value and
    /// flag it already had.
    /// </summary>
    public void Read(TProtocol iprot)
    {
      TField field;
      iprot.ReadStructBegin();
      // Loops until the Stop field marker, and each pass handles exactly one field header.
      while (true)
      {
        field = iprot.ReadFieldBegin();
        if (field.Type == TType.Stop)
        {
          break;
        }
        // Dispatch is by numeric id only; the names that Write puts in field headers play no part
        // when reading.
        switch (field.ID)
        {
          case 1:
            // An id with an unexpected wire type is skipped rather than read, so the property and
            // its flag stay untouched. For example, field 1 sent as I64 leaves ErrorCode as it
            // was.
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
            if (field.Type == TType.Struct)
            {
              // A new BonusItem replaces any earlier one and then reads its own nested struct from
              // the same stream.
              SelectedItem = new SlotMachineA0_BonusItem();
              SelectedItem.Read(iprot);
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
                // A fresh list replaces the old one, so reading again does not append to earlier
                // results.
                ResultItems = new List<SlotMachineA0_BonusItem>();
                TList _list1 = iprot.ReadListBegin();
                // The element count comes from the list header, and each element is a full nested
                // struct read in sequence. For example, a header count of 3 reads three BonusItem
                // structs.
                for (int _i1 = 0; _i1 < _list1.Count; ++_i1)
                {
                  SlotMachineA0_BonusItem _elem1;
                  _elem1 = new SlotMachineA0_BonusItem();
                  _elem1.Read(iprot);
                  ResultItems.Add(_elem1);
                }
                // ReadListEnd must follow the elements so the protocol stays aligned before the
                // next field header.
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
              BonusShotCount = iprot.ReadI32();
            }
            else
            {
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 6:
            if (field.Type == TType.I64)
            {
              BonusShotReward = iprot.ReadI64();
            }
            else
            {
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 7:
            if (field.Type == TType.I32)
            {
              FreeSpinCount = iprot.ReadI32();
            }
            else
            {
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 8:
            if (field.Type == TType.I64)
            {
              FreeSpinAccMoney = iprot.ReadI64();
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
          // Unknown ids are skipped by their declared type, so a sender can include fields this
          // class does not know without breaking the read.
          default:
            TProtocolUtil.Skip(iprot, field.Type);
            break;
        }
        // Called after every field, including skipped ones, to close that field before the next
        // header is read.
        iprot.ReadFieldEnd();
      }
      iprot.ReadStructEnd();
    }

    /// <summary>
    /// Serializes fields in ascending id order and only those whose flag is set. Object fields are
    /// written only when they are also non-null.
    /// </summary>
    public void Write(TProtocol oprot)
    {
      TStruct struc = new TStruct("SlotMachineA0_BonusShotAns");
      oprot.WriteStructBegin(struc);
      // One TField value is reused, and its name, type and id are all overwritten before each
      // WriteFieldBegin.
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
      // Both conditions are needed, so a SelectedItem that is flagged but null is left out
      // silently instead of being written.
      if (SelectedItem != null && __isset.selectedItem)
      {
        field.Name = "SelectedItem";
        field.Type = TType.Struct;
        field.ID = 3;
        oprot.WriteFieldBegin(field);
        SelectedItem.Write(oprot);
        oprot.WriteFieldEnd();
      }
      if (ResultItems != null && __isset.resultItems)
      {
        field.Name = "ResultItems";
        field.Type = TType.List;
        field.ID = 4;
        oprot.WriteFieldBegin(field);
        {
          // The header declares Struct elements and the current Count. A null element in
          // ResultItems would throw at the Write call below, after the header has already gone
          // out.
          oprot.WriteListBegin(new TList(TType.Struct, ResultItems.Count));
          foreach (SlotMachineA0_BonusItem _iter2 in ResultItems)
          {
            _iter2.Write(oprot);
          }
          oprot.WriteListEnd();
        }
        oprot.WriteFieldEnd();
      }
      if (__isset.bonusShotCount)
      {
        field.Name = "BonusShotCount";
        field.Type = TType.I32;
        field.ID = 5;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32(BonusShotCount);
        oprot.WriteFieldEnd();
      }
      if (__isset.bonusShotReward)
      {
        field.Name = "BonusShotReward";
        field.Type = TType.I64;
        field.ID = 6;
        oprot.WriteFieldBegin(field);
        oprot.WriteI64(BonusShotReward);
        oprot.WriteFieldEnd();
      }
      if (__isset.freeSpinCount)
      {
        field.Name = "FreeSpinCount";
        field.Type = TType.I32;
        field.ID = 7;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32(FreeSpinCount);
        oprot.WriteFieldEnd();
      }
      if (__isset.freeSpinAccMoney)
      {
        field.Name = "FreeSpinAccMoney";
        field.Type = TType.I64;
        field.ID = 8;
        oprot.WriteFieldBegin(field);
        oprot.WriteI64(FreeSpinAccMoney);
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
      // The stop marker closes the struct, and Read's loop depends on it to end.
      oprot.WriteFieldStop();
      oprot.WriteStructEnd();
    }

    /// <summary>
    /// Prints every property whether or not its flag is set, so unset numbers appear as 0.
    /// </summary>
    public override string ToString()
    {
      StringBuilder __sb = new StringBuilder("SlotMachineA0_BonusShotAns(");
      __sb.Append("ErrorCode: ");
      __sb.Append(ErrorCode);
      __sb.Append(",State: ");
      __sb.Append(State);
      __sb.Append(",SelectedItem: ");
      __sb.Append(SelectedItem == null ? "<null>" : SelectedItem.ToString());
      __sb.Append(",ResultItems: ");
      // List.ToString gives the list's type name, not its elements, so the BonusItem entries
      // themselves do not appear here.
      __sb.Append(ResultItems == null ? "<null>" : ResultItems.ToString());
      __sb.Append(",BonusShotCount: ");
      __sb.Append(BonusShotCount);
      __sb.Append(",BonusShotReward: ");
      __sb.Append(BonusShotReward);
      __sb.Append(",FreeSpinCount: ");
      __sb.Append(FreeSpinCount);
      __sb.Append(",FreeSpinAccMoney: ");
      __sb.Append(FreeSpinAccMoney);
      __sb.Append(",PlayerMoney: ");
      __sb.Append(PlayerMoney);
      __sb.Append(")");
      return __sb.ToString();
    }
  }
}
