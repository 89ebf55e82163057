/**
 * Thrift message of the game protocol (sync TBinaryProtocol struct).
 * Field ids are this project's own; the stand-in server uses this class, so both sides agree.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Thrift.Protocol;

namespace EVDALIX.ELTATEC.SlotMachineB0
{
  /// <summary>
  /// The machine as it stands when the player comes back.
  /// </summary>
  [Serializable]
  public partial class SlotMachineB0_ReconnectGameInfo : TBase
  {
    /// <summary>
    /// Scalars default to 0 or false until assigned. Each has a matching flag in __isset that only
    /// its property setter raises, and Write relies on those flags.
    /// </summary>
    private int _state;
    private long _playerMoney;
    private int _betMoneyPerLine;
    private int _betLineCount;
    private int _maxBetLineCount;
    /// <summary>
    /// The setters store the given list or struct itself, so later changes the caller makes to that
    /// object show up in the next Write.
    /// </summary>
    private List<int> _betMoneyTable;
    private List<SlotMachineB0_WinLevelInfo> _winLevelTable;
    /// <summary>
    /// Three nested levels of lists ending in int. Read and Write handle each level with its own
    /// list header carrying a count, so every level must be present on the wire.
    /// </summary>
    private List<List<List<int>>> _reelTables;
    /// <summary>
    /// Two nested levels of lists ending in int, framed like ReelTables but with one level fewer.
    /// </summary>
    private List<List<int>> _payTable;
    private int _reelTableIndex;
    private List<int> _reelIndices;
    private int _freeSpinCount;
    private long _freeSpinAccMoney;
    private List<SlotMachineB0_BonusItem> _bonusShotSelectedItems;
    private int _bonusShotCount;
    private int _numberOfBonusGames;
    private bool _isSpecialGame;
    private int _bonusGameWave;
    private long _accBonusGameMoney;
    private int _accBonusGameMultiple;
    private long _rewardBonusGame;
    private SlotMachineB0_BonusGameSettings _bonusGameSettings;
    private SlotMachineB0_SpecialGameSettings _specialGameSettings;
    private List<SlotMachineB0_ComboTable> _bonusMoneyTable;
    private List<SlotMachineB0_ComboTable> _bonusMultipleTable;

    /// <summary>
    /// Like every property here, the setter raises the flag unconditionally. Assigning the current
    /// value or the default still makes Write send the field.
    /// </summary>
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

    public int BetMoneyPerLine
    {
      get
      {
        return _betMoneyPerLine;
      }
      set
      {
        __isset.betMoneyPerLine = true;
        this._betMoneyPerLine = value;
      }
    }

    public int BetLineCount
    {
      get
      {
        return _betLineCount;
      }
      set
      {
        __isset.betLineCount = true;
        this._betLineCount = value;
      }
    }

    public int MaxBetLineCount
    {
      get
      {
        return _maxBetLineCount;
      }
      set
      {
        __isset.maxBetLineCount = true;
        this._maxBetLineCount = value;
      }
    }

    /// <summary>
    /// Assigning null raises the flag too. Write also tests for null, however, so a null list is
    /// not sent even when flagged.
    /// </summary>
    public List<int> BetMoneyTable
    {
      get
      {
        return _betMoneyTable;
      }
      set
      {
        __isset.betMoneyTable = true;
        this._betMoneyTable = value;
      }
    }

    public List<SlotMachineB0_WinLevelInfo> WinLevelTable
    {
      get
      {
        return _winLevelTable;
      }
      set
      {
        __isset.winLevelTable = true;
        this._winLevelTable = value;
      }
    }

    public List<List<List<int>>> ReelTables
    {
      get
      {
        return _reelTables;
      }
      set
      {
        __isset.reelTables = true;
        this._reelTables = value;
      }
    }

    public List<List<int>> PayTable
    {
      get
      {
        return _payTable;
      }
      set
      {
        __isset.payTable = true;
        this._payTable = value;
      }
    }

    public int ReelTableIndex
    {
      get
      {
        return _reelTableIndex;
      }
      set
      {
        __isset.reelTableIndex = true;
        this._reelTableIndex = value;
      }
    }

    public List<int> ReelIndices
    {
      get
      {
        return _reelIndices;
      }
      set
      {
        __isset.reelIndices = true;
        this._reelIndices = value;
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

    public List<SlotMachineB0_BonusItem> BonusShotSelectedItems
    {
      get
      {
        return _bonusShotSelectedItems;
      }
      set
      {
        __isset.bonusShotSelectedItems = true;
        this._bonusShotSelectedItems = value;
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

    public int NumberOfBonusGames
    {
      get
      {
        return _numberOfBonusGames;
      }
      set
      {
        __isset.numberOfBonusGames = true;
        this._numberOfBonusGames = value;
      }
    }

    public bool IsSpecialGame
    {
      get
      {
        return _isSpecialGame;
      }
      set
      {
        __isset.isSpecialGame = true;
        this._isSpecialGame = value;
      }
    }

    public int BonusGameWave
    {
      get
      {
        return _bonusGameWave;
      }
      set
      {
        __isset.bonusGameWave = true;
        this._bonusGameWave = value;
      }
    }

    public long AccBonusGameMoney
    {
      get
      {
        return _accBonusGameMoney;
      }
      set
      {
        __isset.accBonusGameMoney = true;
        this._accBonusGameMoney = value;
      }
    }

    public int AccBonusGameMultiple
    {
      get
      {
        return _accBonusGameMultiple;
      }
      set
      {
        __isset.accBonusGameMultiple = true;
        this._accBonusGameMultiple = value;
      }
    }

    public long RewardBonusGame
    {
      get
      {
        return _rewardBonusGame;
      }
      set
      {
        __isset.rewardBonusGame = true;
        this._rewardBonusGame = value;
      }
    }

    /// <summary>
    /// A nested struct field. Write sends it only when it is both non-null and flagged, in the same
    /// way as the list fields.
    /// </summary>
    public SlotMachineB0_BonusGameSettings BonusGameSettings
    {
      get
      {
        return _bonusGameSettings;
      }
      set
      {
        __isset.bonusGameSettings = true;
        this._bonusGameSettings = value;
      }
    }

    public SlotMachineB0_SpecialGameSettings SpecialGameSettings
    {
      get
      {
        return _specialGameSettings;
      }
      set
      {
        __isset.specialGameSettings = true;
        this._specialGameSettings = value;
      }
    }

    public List<SlotMachineB0_ComboTable> BonusMoneyTable
    {
      get
      {
        return _bonusMoneyTable;
      }
      set
      {
        __isset.bonusMoneyTable = true;
        this._bonusMoneyTable = value;
      }
    }

    public List<SlotMachineB0_ComboTable> BonusMultipleTable
    {
      get
      {
        return _bonusMultipleTable;
      }
      set
      {
        __isset.bonusMultipleTable = true;
        this._bonusMultipleTable = value;
      }
    }


    /// <summary>
    /// One flag per field, in the same order as the ids 1 to 25 used by Read and Write. It is
    /// public, so a caller can clear a flag to withhold a field from Write without clearing its
    /// value.
    /// </summary>
    public Isset __isset;
    [Serializable]
    public struct Isset
    {
      public bool state;
      public bool playerMoney;
      public bool betMoneyPerLine;
      public bool betLineCount;
      public bool maxBetLineCount;
      public bool betMoneyTable;
      public bool winLevelTable;
      public bool reelTables;
      public bool payTable;
      public bool reelTableIndex;
      public bool reelIndices;
      public bool freeSpinCount;
      public bool freeSpinAccMoney;
      public bool bonusShotSelectedItems;
      public bool bonusShotCount;
      public bool numberOfBonusGames;
      public bool isSpecialGame;
      public bool bonusGameWave;
      public bool accBonusGameMoney;
      public bool accBonusGameMultiple;
      public bool rewardBonusGame;
      public bool bonusGameSettings;
      public bool specialGameSettings;
      public bool bonusMoneyTable;
      public bool bonusMultipleTable;
    }

    /// <summary>
    /// A new instance has every flag false and every reference field null. Writing it at once
    /// produces only the struct framing and the stop marker.
    /// </summary>
    public SlotMachineB0_ReconnectGameInfo()
    {
    }

    /// <summary>
    /// Fills the object from the protocol stream, field by field, until the Stop marker. Values go
    /// through the setters, so every field that is read becomes flagged. Fields absent from the
    /// message keep whatever this instance held before. If an id appears twice, the later value
    /// replaces the earlier one, and list fields get a fresh list instead of appending.
    /// </summary>
    public void Read(TProtocol iprot)
    {
      TField field;
      iprot.ReadStructBegin();
      while (true)
      {
        // The loop ends only on a Stop field. ReadFieldEnd pairs with ReadFieldBegin for every
        // other field, including ones that were skipped.
        field = iprot.ReadFieldBegin();
        if (field.Type == TType.Stop)
        {
          break;
        }
        // Dispatch goes by id, not by position, so fields may arrive in any order and still land
        // in the right property.
        switch (field.ID)
        {
          case 1:
            // A type that does not match the expected one is skipped as a whole value. The stream
            // stays aligned for the next field, and the property keeps its old value and flag.
            if (field.Type == TType.I32)
            {
              State = iprot.ReadI32();
            }
            else
            {
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 2:
            // PlayerMoney travels as I64, unlike most counters here. An I32 sent under id 2 would
            // be skipped by this check.
            if (field.Type == TType.I64)
            {
              PlayerMoney = iprot.ReadI64();
            }
            else
            {
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 3:
            if (field.Type == TType.I32)
            {
              BetMoneyPerLine = iprot.ReadI32();
            }
            else
            {
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 4:
            if (field.Type == TType.I32)
            {
              BetLineCount = iprot.ReadI32();
            }
            else
            {
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 5:
            if (field.Type == TType.I32)
            {
              MaxBetLineCount = iprot.ReadI32();
            }
            else
            {
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 6:
            if (field.Type == TType.List)
            {
              {
                // A new list is created before the elements are read. It replaces any list set
                // earlier rather than adding to it. A header count of 0 yields an empty, non-null,
                // flagged list.
                BetMoneyTable = new List<int>();
                // The loop runs exactly the count given in the list header. ReadListEnd afterwards
                // must pair with this ReadListBegin to keep the protocol state balanced.
                TList _list1 = iprot.ReadListBegin();
                for (int _i1 = 0; _i1 < _list1.Count; ++_i1)
                {
                  int _elem1;
                  _elem1 = iprot.ReadI32();
                  BetMoneyTable.Add(_elem1);
                }
                iprot.ReadListEnd();
              }
            }
            else
            {
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 7:
            if (field.Type == TType.List)
            {
              {
                // Each element is a fresh struct whose own Read consumes its fields up to that
                // element's stop marker, before the next element begins.
                WinLevelTable = new List<SlotMachineB0_WinLevelInfo>();
                TList _list2 = iprot.ReadListBegin();
                for (int _i2 = 0; _i2 < _list2.Count; ++_i2)
                {
                  SlotMachineB0_WinLevelInfo _elem2;
                  _elem2 = new SlotMachineB0_WinLevelInfo();
                  _elem2.Read(iprot);
                  WinLevelTable.Add(_elem2);
                }
                iprot.ReadListEnd();
              }
            }
            else
            {
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 8:
            if (field.Type == TType.List)
            {
              {
                // Nested lists are read level by level. For example, an outer count of 2, each
                // middle count of 5 and each inner count of 30 gives 2 lists of 5 lists of 30
                // ints. That is 10 inner headers and 300 ReadI32 calls in total.
                ReelTables = new List<List<List<int>>>();
                TList _list3 = iprot.ReadListBegin();
                for (int _i3 = 0; _i3 < _list3.Count; ++_i3)
                {
                  List<List<int>> _elem3;
                  {
                    _elem3 = new List<List<int>>();
                    // Each middle-level element carries its own header, so middle lists may differ
                    // in length from one another, and so may the inner lists.
                    TList _list4 = iprot.ReadListBegin();
                    for (int _i4 = 0; _i4 < _list4.Count; ++_i4)
                    {
                      List<int> _elem4;
                      {
                        _elem4 = new List<int>();
                        // Innermost level: a header, then that many I32 values, then its
                        // ReadListEnd before control returns to the middle loop.
                        TList _list5 = iprot.ReadListBegin();
                        for (int _i5 = 0; _i5 < _list5.Count; ++_i5)
                        {
                          int _elem5;
                          _elem5 = iprot.ReadI32();
                          _elem4.Add(_elem5);
                        }
                        iprot.ReadListEnd();
                      }
                      _elem3.Add(_elem4);
                    }
                    iprot.ReadListEnd();
                  }
                  ReelTables.Add(_elem3);
                }
                iprot.ReadListEnd();
              }
            }
            else
            {
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 9:
            if (field.Type == TType.List)
            {
              {
                // Same framing with two levels. For example, an outer count of 3 with rows of 4
                // yields 3 lists of 4 ints each.
                PayTable = new List<List<int>>();
                TList _list6 = iprot.ReadListBegin();
                for (int _i6 = 0; _i6 < _list6.Count; ++_i6)
                {
                  List<int> _elem6;
                  {
                    _elem6 = new List<int>();
                    TList _list7 = iprot.ReadListBegin();
                    for (int _i7 = 0; _i7 < _list7.Count; ++_i7)
                    {
                      int _elem7;
                      _elem7 = iprot.ReadI32();
                      _elem6.Add(_elem7);
                    }
                    iprot.ReadListEnd();
                  }
                  PayTable.Add(_elem6);
                }
                iprot.ReadListEnd();
              }
            }
            else
            {
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 10:
            if (field.Type == TType.I32)
            {
              ReelTableIndex = iprot.ReadI32();
            }
            else
            {
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 11:
            if (field.Type == TType.List)
            {
              {
                // A flat list of int, read the same way as BetMoneyTable.
                ReelIndices = new List<int>();
                TList _list8 = iprot.ReadListBegin();
                for (int _i8 = 0; _i8 < _list8.Count; ++_i8)
                {
                  int _elem8;
                  _elem8 = iprot.ReadI32();
                  ReelIndices.Add(_elem8);
                }
                iprot.ReadListEnd();
              }
            }
            else
            {
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 12:
            if (field.Type == TType.I32)
            {
              FreeSpinCount = iprot.ReadI32();
            }
            else
            {
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 13:
            if (field.Type == TType.I64)
            {
              FreeSpinAccMoney = iprot.ReadI64();
            }
            else
            {
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 14:
            if (field.Type == TType.List)
            {
              {
                // Each element is a new SlotMachineB0_BonusItem filled by its own Read.
                BonusShotSelectedItems = new List<SlotMachineB0_BonusItem>();
                TList _list9 = iprot.ReadListBegin();
                for (int _i9 = 0; _i9 < _list9.Count; ++_i9)
                {
                  SlotMachineB0_BonusItem _elem9;
                  _elem9 = new SlotMachineB0_BonusItem();
                  _elem9.Read(iprot);
                  BonusShotSelectedItems.Add(_elem9);
                }
                iprot.ReadListEnd();
              }
            }
            else
            {
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 15:
            if (field.Type == TType.I32)
            {
              BonusShotCount = iprot.ReadI32();
            }
            else
            {
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 16:
            if (field.Type == TType.I32)
            {
              NumberOfBonusGames = iprot.ReadI32();
            }
            else
            {
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 17:
            // The only boolean field. It must arrive as Bool, otherwise it is skipped and
            // IsSpecialGame keeps its earlier value.
            if (field.Type == TType.Bool)
            {
              IsSpecialGame = iprot.ReadBool();
            }
            else
            {
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 18:
            if (field.Type == TType.I32)
            {
              BonusGameWave = iprot.ReadI32();
            }
            else
            {
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 19:
            if (field.Type == TType.I64)
            {
              AccBonusGameMoney = iprot.ReadI64();
            }
            else
            {
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 20:
            if (field.Type == TType.I32)
            {
              AccBonusGameMultiple = iprot.ReadI32();
            }
            else
            {
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 21:
            if (field.Type == TType.I64)
            {
              RewardBonusGame = iprot.ReadI64();
            }
            else
            {
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 22:
            // A new settings object is built for every occurrence and then fills itself. Values
            // from an earlier read therefore never mix with the new ones.
            if (field.Type == TType.Struct)
            {
              BonusGameSettings = new SlotMachineB0_BonusGameSettings();
              BonusGameSettings.Read(iprot);
            }
            else
            {
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 23:
            if (field.Type == TType.Struct)
            {
              SpecialGameSettings = new SlotMachineB0_SpecialGameSettings();
              SpecialGameSettings.Read(iprot);
            }
            else
            {
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 24:
            if (field.Type == TType.List)
            {
              {
                // Each row is read by SlotMachineB0_ComboTable.Read. A row keeps only ids 1 to 3
                // and sets a flag only for the ones it received.
                BonusMoneyTable = new List<SlotMachineB0_ComboTable>();
                TList _list10 = iprot.ReadListBegin();
                for (int _i10 = 0; _i10 < _list10.Count; ++_i10)
                {
                  SlotMachineB0_ComboTable _elem10;
                  _elem10 = new SlotMachineB0_ComboTable();
                  _elem10.Read(iprot);
                  BonusMoneyTable.Add(_elem10);
                }
                iprot.ReadListEnd();
              }
            }
            else
            {
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 25:
            if (field.Type == TType.List)
            {
              {
                // Same framing as BonusMoneyTable, under id 25 and stored in a separate list.
                BonusMultipleTable = new List<SlotMachineB0_ComboTable>();
                TList _list11 = iprot.ReadListBegin();
                for (int _i11 = 0; _i11 < _list11.Count; ++_i11)
                {
                  SlotMachineB0_ComboTable _elem11;
                  _elem11 = new SlotMachineB0_ComboTable();
                  _elem11.Read(iprot);
                  BonusMultipleTable.Add(_elem11);
                }
                iprot.ReadListEnd();
              }
            }
            else
            {
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          default:
            // An unknown id is skipped with everything nested inside it. A sender that adds fields
            // with new ids does not disturb reading the known ones.
            TProtocolUtil.Skip(iprot, field.Type);
            break;
        }
        iprot.ReadFieldEnd();
      }
      // ReadStructEnd closes the ReadStructBegin at the start of this method, after the Stop
      // marker has ended the loop.
      iprot.ReadStructEnd();
    }

    /// <summary>
    /// Emits fields in id order 1 to 25 and only those whose flag is set. List and struct fields
    /// must also be non-null. The ids and wire types here must match the cases in Read, or the peer
    /// will skip the value.
    /// </summary>
    public void Write(TProtocol oprot)
    {
      TStruct struc = new TStruct("SlotMachineB0_ReconnectGameInfo");
      oprot.WriteStructBegin(struc);
      // A single TField is reused across all blocks. Each block therefore sets Name, Type and ID
      // before WriteFieldBegin, and a new block that left one of them out would inherit the
      // previous field's value.
      TField field = new TField();
      if (__isset.state)
      {
        field.Name = "State";
        field.Type = TType.I32;
        field.ID = 1;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32(State);
        oprot.WriteFieldEnd();
      }
      if (__isset.playerMoney)
      {
        field.Name = "PlayerMoney";
        field.Type = TType.I64;
        field.ID = 2;
        oprot.WriteFieldBegin(field);
        oprot.WriteI64(PlayerMoney);
        oprot.WriteFieldEnd();
      }
      if (__isset.betMoneyPerLine)
      {
        field.Name = "BetMoneyPerLine";
        field.Type = TType.I32;
        field.ID = 3;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32(BetMoneyPerLine);
        oprot.WriteFieldEnd();
      }
      if (__isset.betLineCount)
      {
        field.Name = "BetLineCount";
        field.Type = TType.I32;
        field.ID = 4;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32(BetLineCount);
        oprot.WriteFieldEnd();
      }
      if (__isset.maxBetLineCount)
      {
        field.Name = "MaxBetLineCount";
        field.Type = TType.I32;
        field.ID = 5;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32(MaxBetLineCount);
        oprot.WriteFieldEnd();
      }
      // Both conditions are needed. A flagged null list is left out entirely, rather than sent as
      // an empty list.
      if (BetMoneyTable != null && __isset.betMoneyTable)
      {
        field.Name = "BetMoneyTable";
        field.Type = TType.List;
        field.ID = 6;
        oprot.WriteFieldBegin(field);
        {
          // The list header carries the element type and count. The reader loops on this count, so
          // it must equal the number of WriteI32 calls that follow.
          oprot.WriteListBegin(new TList(TType.I32, BetMoneyTable.Count));
          foreach (int _iter12 in BetMoneyTable)
          {
            oprot.WriteI32(_iter12);
          }
          oprot.WriteListEnd();
        }
        oprot.WriteFieldEnd();
      }
      if (WinLevelTable != null && __isset.winLevelTable)
      {
        field.Name = "WinLevelTable";
        field.Type = TType.List;
        field.ID = 7;
        oprot.WriteFieldBegin(field);
        {
          // Elements are written through their own Write methods. Each one adds its own stop
          // marker, which the reader's nested Read consumes.
          oprot.WriteListBegin(new TList(TType.Struct, WinLevelTable.Count));
          foreach (SlotMachineB0_WinLevelInfo _iter13 in WinLevelTable)
          {
            _iter13.Write(oprot);
          }
          oprot.WriteListEnd();
        }
        oprot.WriteFieldEnd();
      }
      if (ReelTables != null && __isset.reelTables)
      {
        field.Name = "ReelTables";
        field.Type = TType.List;
        field.ID = 8;
        oprot.WriteFieldBegin(field);
        {
          // The outer two levels declare their elements as List and only the innermost declares
          // I32. For example, 2 tables of 5 lists of 30 ints produce one header of count 2, two
          // headers of count 5 and ten headers of count 30.
          oprot.WriteListBegin(new TList(TType.List, ReelTables.Count));
          foreach (List<List<int>> _iter14 in ReelTables)
          {
            {
              // This header's count comes from this middle list alone, matching how Read takes a
              // separate count for each element.
              oprot.WriteListBegin(new TList(TType.List, _iter14.Count));
              foreach (List<int> _iter15 in _iter14)
              {
                {
                  oprot.WriteListBegin(new TList(TType.I32, _iter15.Count));
                  foreach (int _iter16 in _iter15)
                  {
                    oprot.WriteI32(_iter16);
                  }
                  oprot.WriteListEnd();
                }
              }
              oprot.WriteListEnd();
            }
          }
          oprot.WriteListEnd();
        }
        oprot.WriteFieldEnd();
      }
      if (PayTable != null && __isset.payTable)
      {
        field.Name = "PayTable";
        field.Type = TType.List;
        field.ID = 9;
        oprot.WriteFieldBegin(field);
        {
          // Two-level version of the same framing, matching the two nested loops in Read under id
          // 9.
          oprot.WriteListBegin(new TList(TType.List, PayTable.Count));
          foreach (List<int> _iter17 in PayTable)
          {
            {
              oprot.WriteListBegin(new TList(TType.I32, _iter17.Count));
              foreach (int _iter18 in _iter17)
              {
                oprot.WriteI32(_iter18);
              }
              oprot.WriteListEnd();
            }
          }
          oprot.WriteListEnd();
        }
        oprot.WriteFieldEnd();
      }
      // A scalar field, so only the flag is tested. An assigned 0 is sent, while a never-assigned
      // value is not.
      if (__isset.reelTableIndex)
      {
        field.Name = "ReelTableIndex";
        field.Type = TType.I32;
        field.ID = 10;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32(ReelTableIndex);
        oprot.WriteFieldEnd();
      }
      if (ReelIndices != null && __isset.reelIndices)
      {
        field.Name = "ReelIndices";
        field.Type = TType.List;
        field.ID = 11;
        oprot.WriteFieldBegin(field);
        {
          oprot.WriteListBegin(new TList(TType.I32, ReelIndices.Count));
          foreach (int _iter19 in ReelIndices)
          {
            oprot.WriteI32(_iter19);
          }
          oprot.WriteListEnd();
        }
        oprot.WriteFieldEnd();
      }
      if (__isset.freeSpinCount)
      {
        field.Name = "FreeSpinCount";
        field.Type = TType.I32;
        field.ID = 12;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32(FreeSpinCount);
        oprot.WriteFieldEnd();
      }
      if (__isset.freeSpinAccMoney)
      {
        field.Name = "FreeSpinAccMoney";
        field.Type = TType.I64;
        field.ID = 13;
        oprot.WriteFieldBegin(field);
        oprot.WriteI64(FreeSpinAccMoney);
        oprot.WriteFieldEnd();
      }
      if (BonusShotSelectedItems != null && __isset.bonusShotSelectedItems)
      {
        field.Name = "BonusShotSelectedItems";
        field.Type = TType.List;
        field.ID = 14;
        oprot.WriteFieldBegin(field);
        {
          oprot.WriteListBegin(new TList(TType.Struct, BonusShotSelectedItems.Count));
          foreach (SlotMachineB0_BonusItem _iter20 in BonusShotSelectedItems)
          {
            _iter20.Write(oprot);
          }
          oprot.WriteListEnd();
        }
        oprot.WriteFieldEnd();
      }
      if (__isset.bonusShotCount)
      {
        field.Name = "BonusShotCount";
        field.Type = TType.I32;
        field.ID = 15;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32(BonusShotCount);
        oprot.WriteFieldEnd();
      }
      if (__isset.numberOfBonusGames)
      {
        field.Name = "NumberOfBonusGames";
        field.Type = TType.I32;
        field.ID = 16;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32(NumberOfBonusGames);
        oprot.WriteFieldEnd();
      }
      // Written with Bool, the type Read expects under id 17.
      if (__isset.isSpecialGame)
      {
        field.Name = "IsSpecialGame";
        field.Type = TType.Bool;
        field.ID = 17;
        oprot.WriteFieldBegin(field);
        oprot.WriteBool(IsSpecialGame);
        oprot.WriteFieldEnd();
      }
      if (__isset.bonusGameWave)
      {
        field.Name = "BonusGameWave";
        field.Type = TType.I32;
        field.ID = 18;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32(BonusGameWave);
        oprot.WriteFieldEnd();
      }
      if (__isset.accBonusGameMoney)
      {
        field.Name = "AccBonusGameMoney";
        field.Type = TType.I64;
        field.ID = 19;
        oprot.WriteFieldBegin(field);
        oprot.WriteI64(AccBonusGameMoney);
        oprot.WriteFieldEnd();
      }
      if (__isset.accBonusGameMultiple)
      {
        field.Name = "AccBonusGameMultiple";
        field.Type = TType.I32;
        field.ID = 20;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32(AccBonusGameMultiple);
        oprot.WriteFieldEnd();
      }
      if (__isset.rewardBonusGame)
      {
        field.Name = "RewardBonusGame";
        field.Type = TType.I64;
        field.ID = 21;
        oprot.WriteFieldBegin(field);
        oprot.WriteI64(RewardBonusGame);
        oprot.WriteFieldEnd();
      }
      // The nested struct writes its own fields and stop marker between this field's begin and
      // end.
      if (BonusGameSettings != null && __isset.bonusGameSettings)
      {
        field.Name = "BonusGameSettings";
        field.Type = TType.Struct;
        field.ID = 22;
        oprot.WriteFieldBegin(field);
        BonusGameSettings.Write(oprot);
        oprot.WriteFieldEnd();
      }
      if (SpecialGameSettings != null && __isset.specialGameSettings)
      {
        field.Name = "SpecialGameSettings";
        field.Type = TType.Struct;
        field.ID = 23;
        oprot.WriteFieldBegin(field);
        SpecialGameSettings.Write(oprot);
        oprot.WriteFieldEnd();
      }
      if (BonusMoneyTable != null && __isset.bonusMoneyTable)
      {
        field.Name = "BonusMoneyTable";
        field.Type = TType.List;
        field.ID = 24;
        oprot.WriteFieldBegin(field);
        {
          oprot.WriteListBegin(new TList(TType.Struct, BonusMoneyTable.Count));
          foreach (SlotMachineB0_ComboTable _iter21 in BonusMoneyTable)
          {
            _iter21.Write(oprot);
          }
          oprot.WriteListEnd();
        }
        oprot.WriteFieldEnd();
      }
      // The last field, id 25, is emitted after BonusMoneyTable with the same row framing.
      if (BonusMultipleTable != null && __isset.bonusMultipleTable)
      {
        field.Name = "BonusMultipleTable";
        field.Type = TType.List;
        field.ID = 25;
        oprot.WriteFieldBegin(field);
        {
          oprot.WriteListBegin(new TList(TType.Struct, BonusMultipleTable.Count));
          foreach (SlotMachineB0_ComboTable _iter22 in BonusMultipleTable)
          {
            _iter22.Write(oprot);
          }
          oprot.WriteListEnd();
        }
        oprot.WriteFieldEnd();
      }
      // The stop marker ends this struct. The reader's loop breaks on it, and anything after it
      // belongs to the enclosing message.
      oprot.WriteFieldStop();
      oprot.WriteStructEnd();
    }

    /// <summary>
    /// Prints every scalar whether flagged or not, so unset ones appear as 0 or False. A reference
    /// field prints "&lt;null&gt;" when null and otherwise its object's own ToString, regardless of
    /// its flag.
    /// </summary>
    public override string ToString()
    {
      StringBuilder __sb = new StringBuilder("SlotMachineB0_ReconnectGameInfo(");
      __sb.Append("State: ");
      __sb.Append(State);
      __sb.Append(",PlayerMoney: ");
      __sb.Append(PlayerMoney);
      __sb.Append(",BetMoneyPerLine: ");
      __sb.Append(BetMoneyPerLine);
      __sb.Append(",BetLineCount: ");
      __sb.Append(BetLineCount);
      __sb.Append(",MaxBetLineCount: ");
      __sb.Append(MaxBetLineCount);
      __sb.Append(",BetMoneyTable: ");
      __sb.Append(BetMoneyTable == null ? "<null>" : BetMoneyTable.ToString());
      __sb.Append(",WinLevelTable: ");
      __sb.Append(WinLevelTable == null ? "<null>" : WinLevelTable.ToString());
      __sb.Append(",ReelTables: ");
      __sb.Append(ReelTables == null ? "<null>" : ReelTables.ToString());
      __sb.Append(",PayTable: ");
      __sb.Append(PayTable == null ? "<null>" : PayTable.ToString());
      __sb.Append(",ReelTableIndex: ");
      __sb.Append(ReelTableIndex);
      __sb.Append(",ReelIndices: ");
      __sb.Append(ReelIndices == null ? "<null>" : ReelIndices.ToString());
      __sb.Append(",FreeSpinCount: ");
      __sb.Append(FreeSpinCount);
      __sb.Append(",FreeSpinAccMoney: ");
      __sb.Append(FreeSpinAccMoney);
      __sb.Append(",BonusShotSelectedItems: ");
      __sb.Append(BonusShotSelectedItems == null ? "<null>" : BonusShotSelectedItems.ToString());
      __sb.Append(",BonusShotCount: ");
      __sb.Append(BonusShotCount);
      __sb.Append(",NumberOfBonusGames: ");
      __sb.Append(NumberOfBonusGames);
      __sb.Append(",IsSpecialGame: ");
      __sb.Append(IsSpecialGame);
      __sb.Append(",BonusGameWave: ");
      __sb.Append(BonusGameWave);
      __sb.Append(",AccBonusGameMoney: ");
      __sb.Append(AccBonusGameMoney);
      __sb.Append(",AccBonusGameMultiple: ");
      __sb.Append(AccBonusGameMultiple);
      __sb.Append(",RewardBonusGame: ");
      __sb.Append(RewardBonusGame);
      __sb.Append(",BonusGameSettings: ");
      __sb.Append(BonusGameSettings == null ? "<null>" : BonusGameSettings.ToString());
      __sb.Append(",SpecialGameSettings: ");
      __sb.Append(SpecialGameSettings == null ? "<null>" : SpecialGameSettings.ToString());
      __sb.Append(",BonusMoneyTable: ");
      __sb.Append(BonusMoneyTable == null ? "<null>" : BonusMoneyTable.ToString());
      __sb.Append(",BonusMultipleTable: ");
      __sb.Append(BonusMultipleTable == null ? "<null>" : BonusMultipleTable.ToString());
      __sb.Append(")");
      return __sb.ToString();
    }
  }
}
