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
  /// The machine as it stands when the player comes back.
  /// </summary>
  [Serializable]
  public partial class SlotMachineG0_ReconnectGameInfo : TBase
  {
    /// <summary>
    /// Scalar fields start at 0 and list fields at null. Write sends none of them until its setter
    /// or Read has raised the matching __isset flag.
    /// </summary>
    private int _state;
    /// <summary>
    /// PlayerMoney, FreeSpinAccLoot and BonusGameAccLoot are 64-bit and travel as I64; every other
    /// scalar is a 32-bit I32.
    /// </summary>
    private long _playerMoney;
    private int _betMoneyPerLine;
    private int _betLineCount;
    private int _maxBetLineCount;
    /// <summary>
    /// List setters store the given reference itself, so later changes the caller makes to that
    /// list show up here and in what Write sends.
    /// </summary>
    private List<int> _betMoneyTable;
    private List<SlotMachineG0_WinLevelInfo> _winLevelTable;
    /// <summary>
    /// Three levels deep: an outer list whose items are lists of int lists, each level framed by
    /// its own list header on the wire.
    /// </summary>
    private List<List<List<int>>> _reelTables;
    private List<List<int>> _payTable;
    private int _reelTableIndex;
    private List<int> _reelIndices;
    private int _freeSpinCount;
    private int _freeSpinMultiplier;
    private long _freeSpinAccLoot;
    private int _bonusGameGroup;
    private int _bonusGameStage;
    private List<SlotMachineG0_BonusItem> _bonusGameItems;
    private long _bonusGameAccLoot;
    private int _bonusGameAccMultiplier;
    private int _bonusGameAccStrikes;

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

    public List<int> BetMoneyTable
    {
      get
      {
        return _betMoneyTable;
      }
      // Assigning a list, even an empty one, marks it set. An empty list is then sent as a header
      // with count 0, while null is not sent at all.
      set
      {
        __isset.betMoneyTable = true;
        this._betMoneyTable = value;
      }
    }

    public List<SlotMachineG0_WinLevelInfo> WinLevelTable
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

    /// <summary>
    /// A plain int: this class neither checks it against ReelTables.Count nor requires ReelTables
    /// to be present.
    /// </summary>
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

    /// <summary>
    /// No length is enforced here against ReelTables or any other field.
    /// </summary>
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

    public int FreeSpinMultiplier
    {
      get
      {
        return _freeSpinMultiplier;
      }
      set
      {
        __isset.freeSpinMultiplier = true;
        this._freeSpinMultiplier = value;
      }
    }

    public long FreeSpinAccLoot
    {
      get
      {
        return _freeSpinAccLoot;
      }
      set
      {
        __isset.freeSpinAccLoot = true;
        this._freeSpinAccLoot = value;
      }
    }

    /// <summary>
    /// BonusGameGroup through BonusGameAccStrikes (ids 15 to 20) are read and written
    /// independently; nothing here ties them to BonusGameItems or checks their ranges.
    /// </summary>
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

    public List<SlotMachineG0_BonusItem> BonusGameItems
    {
      get
      {
        return _bonusGameItems;
      }
      set
      {
        __isset.bonusGameItems = true;
        this._bonusGameItems = value;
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


    /// <summary>
    /// One flag per property, named after it in camel case. For scalars Write consults only the
    /// flag, so an int deliberately set to 0 is still sent.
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
      public bool freeSpinMultiplier;
      public bool freeSpinAccLoot;
      public bool bonusGameGroup;
      public bool bonusGameStage;
      public bool bonusGameItems;
      public bool bonusGameAccLoot;
      public bool bonusGameAccMultiplier;
      public bool bonusGameAccStrikes;
    }

    /// <summary>
    /// Leaves every flag false, so a freshly built object writes only the Stop marker until
    /// properties are assigned.
    /// </summary>
    public SlotMachineG0_ReconnectGameInfo()
    {
    }

    /// <summary>
    /// Consumes one struct. Fields may come in any order, and a repeated id overwrites the earlier
    /// value. Any id outside 1 to 20, or a known id with the wrong wire type, is skipped whole.
    /// Fields missing from the input keep their current values, so reading into a new instance
    /// avoids state left from an earlier message.
    /// </summary>
    public void Read(TProtocol iprot)
    {
      TField field;
      iprot.ReadStructBegin();
      while (true)
      {
        // ReadFieldBegin yields the id and wire type; a Stop type ends the struct.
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
              State = iprot.ReadI32();
            }
            else
            {
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          // Field 2 must arrive as I64; a 32-bit value sent here is skipped, leaving PlayerMoney
          // unchanged.
          case 2:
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
                // A new list replaces any earlier one rather than appending. The count from the
                // list header drives the loop, so a header with count 0 yields an empty, non-null
                // list.
                BetMoneyTable = new List<int>();
                TList _list1 = iprot.ReadListBegin();
                // The loop reads exactly as many I32 values as the wire header announces.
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
              // Skip consumes the whole value of the mismatched type, nested lists included, so
              // the stream stays aligned for the next field.
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 7:
            if (field.Type == TType.List)
            {
              {
                // Each entry is a nested struct read by its own Read, which consumes up to and
                // including that struct's Stop marker.
                WinLevelTable = new List<SlotMachineG0_WinLevelInfo>();
                TList _list2 = iprot.ReadListBegin();
                for (int _i2 = 0; _i2 < _list2.Count; ++_i2)
                {
                  SlotMachineG0_WinLevelInfo _elem2;
                  _elem2 = new SlotMachineG0_WinLevelInfo();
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
                // Three nested loops mirror the three list levels. Each inner list is read fully
                // and closed with ReadListEnd before it joins its parent. Example: input
                // [[[1,2],[3]]] builds one outer item holding two int lists of lengths 2 and 1.
                ReelTables = new List<List<List<int>>>();
                TList _list3 = iprot.ReadListBegin();
                for (int _i3 = 0; _i3 < _list3.Count; ++_i3)
                {
                  List<List<int>> _elem3;
                  {
                    _elem3 = new List<List<int>>();
                    TList _list4 = iprot.ReadListBegin();
                    for (int _i4 = 0; _i4 < _list4.Count; ++_i4)
                    {
                      List<int> _elem4;
                      {
                        _elem4 = new List<int>();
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
                // Two levels: a list of int lists, built the same way as the inner two levels of
                // ReelTables.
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
                // Replaced, not merged, like the other list fields.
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
            if (field.Type == TType.I32)
            {
              FreeSpinMultiplier = iprot.ReadI32();
            }
            else
            {
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 14:
            if (field.Type == TType.I64)
            {
              FreeSpinAccLoot = iprot.ReadI64();
            }
            else
            {
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 15:
            if (field.Type == TType.I32)
            {
              BonusGameGroup = iprot.ReadI32();
            }
            else
            {
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 16:
            if (field.Type == TType.I32)
            {
              BonusGameStage = iprot.ReadI32();
            }
            else
            {
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 17:
            if (field.Type == TType.List)
            {
              {
                // Each tile is read by SlotMachineG0_BonusItem.Read, so a tile missing some fields
                // arrives with those properties at 0 or null and their flags false.
                BonusGameItems = new List<SlotMachineG0_BonusItem>();
                TList _list9 = iprot.ReadListBegin();
                for (int _i9 = 0; _i9 < _list9.Count; ++_i9)
                {
                  SlotMachineG0_BonusItem _elem9;
                  _elem9 = new SlotMachineG0_BonusItem();
                  _elem9.Read(iprot);
                  BonusGameItems.Add(_elem9);
                }
                iprot.ReadListEnd();
              }
            }
            else
            {
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 18:
            if (field.Type == TType.I64)
            {
              BonusGameAccLoot = iprot.ReadI64();
            }
            else
            {
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 19:
            if (field.Type == TType.I32)
            {
              BonusGameAccMultiplier = iprot.ReadI32();
            }
            else
            {
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 20:
            if (field.Type == TType.I32)
            {
              BonusGameAccStrikes = iprot.ReadI32();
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
        // Runs after both handled and skipped fields, so every ReadFieldBegin has its matching
        // end.
        iprot.ReadFieldEnd();
      }
      iprot.ReadStructEnd();
    }

    /// <summary>
    /// Sends flagged fields in fixed id order 1 to 20, then Stop. Read does not depend on this
    /// order, but the output is the same for equal objects. Scalars need only their flag, while
    /// lists also need a non-null value.
    /// </summary>
    public void Write(TProtocol oprot)
    {
      TStruct struc = new TStruct("SlotMachineG0_ReconnectGameInfo");
      oprot.WriteStructBegin(struc);
      // A single TField serves every field; each branch sets Name, Type and ID before writing, so
      // nothing carries over between fields.
      TField field = new TField();
      // State is sent whenever flagged, even when it holds 0.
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
      // Example: with BetMoneyTable [10, 20, 50] flagged set, Write puts field 6 as a list header
      // (I32, 3), then three I32 values, then the list end.
      if (BetMoneyTable != null && __isset.betMoneyTable)
      {
        field.Name = "BetMoneyTable";
        field.Type = TType.List;
        field.ID = 6;
        oprot.WriteFieldBegin(field);
        {
          oprot.WriteListBegin(new TList(TType.I32, BetMoneyTable.Count));
          // Iterates the live list; changing it during Write makes the enumerator throw
          // InvalidOperationException.
          foreach (int _iter10 in BetMoneyTable)
          {
            oprot.WriteI32(_iter10);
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
          // Element type Struct tells the reader each entry is a framed struct; every WinLevelInfo
          // writes its own fields and its own Stop.
          oprot.WriteListBegin(new TList(TType.Struct, WinLevelTable.Count));
          foreach (SlotMachineG0_WinLevelInfo _iter11 in WinLevelTable)
          {
            _iter11.Write(oprot);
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
          // The outer and middle headers use element type List and only the innermost uses I32.
          // Each count is taken from its list at the moment of writing.
          oprot.WriteListBegin(new TList(TType.List, ReelTables.Count));
          foreach (List<List<int>> _iter12 in ReelTables)
          {
            {
              // Precondition: every nested list must be non-null, since only the outer ReelTables
              // reference is checked before writing.
              oprot.WriteListBegin(new TList(TType.List, _iter12.Count));
              foreach (List<int> _iter13 in _iter12)
              {
                {
                  oprot.WriteListBegin(new TList(TType.I32, _iter13.Count));
                  foreach (int _iter14 in _iter13)
                  {
                    oprot.WriteI32(_iter14);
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
          // Same two-level framing that Read expects for field 9.
          oprot.WriteListBegin(new TList(TType.List, PayTable.Count));
          foreach (List<int> _iter15 in PayTable)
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
        oprot.WriteFieldEnd();
      }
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
          foreach (int _iter17 in ReelIndices)
          {
            oprot.WriteI32(_iter17);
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
      if (__isset.freeSpinMultiplier)
      {
        field.Name = "FreeSpinMultiplier";
        field.Type = TType.I32;
        field.ID = 13;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32(FreeSpinMultiplier);
        oprot.WriteFieldEnd();
      }
      if (__isset.freeSpinAccLoot)
      {
        field.Name = "FreeSpinAccLoot";
        field.Type = TType.I64;
        field.ID = 14;
        oprot.WriteFieldBegin(field);
        oprot.WriteI64(FreeSpinAccLoot);
        oprot.WriteFieldEnd();
      }
      if (__isset.bonusGameGroup)
      {
        field.Name = "BonusGameGroup";
        field.Type = TType.I32;
        field.ID = 15;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32(BonusGameGroup);
        oprot.WriteFieldEnd();
      }
      if (__isset.bonusGameStage)
      {
        field.Name = "BonusGameStage";
        field.Type = TType.I32;
        field.ID = 16;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32(BonusGameStage);
        oprot.WriteFieldEnd();
      }
      if (BonusGameItems != null && __isset.bonusGameItems)
      {
        field.Name = "BonusGameItems";
        field.Type = TType.List;
        field.ID = 17;
        oprot.WriteFieldBegin(field);
        {
          // Each tile writes only its own flagged fields, so a tile with just Index set sends
          // little more than its id and a Stop.
          oprot.WriteListBegin(new TList(TType.Struct, BonusGameItems.Count));
          foreach (SlotMachineG0_BonusItem _iter18 in BonusGameItems)
          {
            _iter18.Write(oprot);
          }
          oprot.WriteListEnd();
        }
        oprot.WriteFieldEnd();
      }
      if (__isset.bonusGameAccLoot)
      {
        field.Name = "BonusGameAccLoot";
        field.Type = TType.I64;
        field.ID = 18;
        oprot.WriteFieldBegin(field);
        oprot.WriteI64(BonusGameAccLoot);
        oprot.WriteFieldEnd();
      }
      if (__isset.bonusGameAccMultiplier)
      {
        field.Name = "BonusGameAccMultiplier";
        field.Type = TType.I32;
        field.ID = 19;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32(BonusGameAccMultiplier);
        oprot.WriteFieldEnd();
      }
      if (__isset.bonusGameAccStrikes)
      {
        field.Name = "BonusGameAccStrikes";
        field.Type = TType.I32;
        field.ID = 20;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32(BonusGameAccStrikes);
        oprot.WriteFieldEnd();
      }
      // Stop closes the field sequence; it is what ends the reader's loop.
      oprot.WriteFieldStop();
      oprot.WriteStructEnd();
    }

    /// <summary>
    /// Shows scalars at their current values even when unflagged, and null lists as &lt;null&gt;.
    /// Non-null lists are appended via their own ToString, not element by element.
    /// </summary>
    public override string ToString()
    {
      StringBuilder __sb = new StringBuilder("SlotMachineG0_ReconnectGameInfo(");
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
      // The null check matters because unset lists stay null, and a list that Read skipped keeps
      // its earlier value.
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
      __sb.Append(",FreeSpinMultiplier: ");
      __sb.Append(FreeSpinMultiplier);
      __sb.Append(",FreeSpinAccLoot: ");
      __sb.Append(FreeSpinAccLoot);
      __sb.Append(",BonusGameGroup: ");
      __sb.Append(BonusGameGroup);
      __sb.Append(",BonusGameStage: ");
      __sb.Append(BonusGameStage);
      __sb.Append(",BonusGameItems: ");
      __sb.Append(BonusGameItems == null ? "<null>" : BonusGameItems.ToString());
      __sb.Append(",BonusGameAccLoot: ");
      __sb.Append(BonusGameAccLoot);
      __sb.Append(",BonusGameAccMultiplier: ");
      __sb.Append(BonusGameAccMultiplier);
      __sb.Append(",BonusGameAccStrikes: ");
      __sb.Append(BonusGameAccStrikes);
      __sb.Append(")");
      return __sb.ToString();
    }
  }
}
