/*
 * Holds one snapshot of slot-game state as a Thrift struct with nineteen fields: a state code,
 * player money, bet settings, win-level, reel and pay tables, reel positions, free-spin progress,
 * bonus progress and a final reward. Every property setter marks its field as present in __isset.
 * Write emits only the present fields (list fields must also be non-null) under field IDs 1 to 19.
 * Read walks the incoming fields until the stop marker and assigns them through the same setters,
 * so a decoded object can be re-sent unchanged. Read and Write must keep the same ID and wire type
 * for each field.
 */
using System;
using System.Text;
using System.Collections.Generic;
using Thrift;
using Thrift.Collections;
using Thrift.Protocol;
using Thrift.Transport;

namespace EVDALIX.ELTATEC.SlotMachineA0
{
  /// <summary>
  /// SlotMachineA0の再接続時に受信する情報
  /// </summary>
  [Serializable]
  public class SlotMachineA0_ReconnectGameInfo : TBase
  {
    /// <summary>
    /// Backing fields start at the CLR defaults, 0 or null. A stored 0 cannot show whether the
    /// value was ever received or assigned, so the __isset flags carry that information separately.
    /// </summary>
    private int _state;
    private long _playerMoney;
    private int _betMoneyPerLine;
    private int _betLineCount;
    private int _maxBetLineCount;
    private List<int> _betMoneyTable;
    private List<SlotMachineA0_WinLevelInfo> _winLevelTable;
    /// <summary>
    /// Three levels of int lists, travelling as field 8. Read builds every level as a new list, and
    /// Write walks all three levels in order.
    /// </summary>
    private List<List<List<int>>> _reelTables;
    /// <summary>
    /// Two levels of int lists, travelling as field 9.
    /// </summary>
    private List<List<int>> _payTable;
    private int _reelTableIndex;
    private List<int> _reelIndices;
    private int _freeSpinCount;
    private long _freeSpinAccMoney;
    private List<SlotMachineA0_BonusItem> _bonusShotSelectedItems;
    private int _bonusShotCount;
    private int _bonusGameStage;
    private long _bonusGameAccMoney;
    private int _bonusGameAccMultiple;
    private long _finalRewardMoney;

    /// <summary>
    /// Field 1, written as I32.
    /// </summary>
    public int State
    {
      get
      {
        return _state;
      }
      set
      {
        // Only assignment through the property marks the value present. Writing _state directly
        // would leave the flag false, and Write would drop the field.
        __isset.state = true;
        this._state = value;
      }
    }

    /// <summary>
    /// Field 2, written as I64. The money and accumulated-amount properties use long, while counts,
    /// indices and stages use int.
    /// </summary>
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
    /// Field 6, a flat list of I32 values.
    /// </summary>
    public List<int> BetMoneyTable
    {
      get
      {
        return _betMoneyTable;
      }
      set
      {
        // The flag is set even when value is null. Write also checks for null, so assigning null
        // leaves the field out of the output.
        __isset.betMoneyTable = true;
        // The list is kept by reference. Later changes the caller makes to it show up here and in
        // what Write emits.
        this._betMoneyTable = value;
      }
    }

    /// <summary>
    /// Field 7, a list of nested structs that each serialize themselves.
    /// </summary>
    public List<SlotMachineA0_WinLevelInfo> WinLevelTable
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

    /// <summary>
    /// Field 8, three nested list levels whose innermost elements are I32.
    /// </summary>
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
    /// Field 10, a single I32 kept apart from the ReelTables list itself.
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
    /// Field 11, a flat list of I32 values.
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

    /// <summary>
    /// Field 14, a list of nested structs.
    /// </summary>
    public List<SlotMachineA0_BonusItem> BonusShotSelectedItems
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

    public long FinalRewardMoney
    {
      get
      {
        return _finalRewardMoney;
      }
      set
      {
        __isset.finalRewardMoney = true;
        this._finalRewardMoney = value;
      }
    }


    /// <summary>
    /// A public field holding a struct, so callers can clear a flag directly, for example
    /// __isset.state = false. That keeps the value but excludes it from the next Write.
    /// </summary>
    public Isset __isset;
    /// <summary>
    /// One flag per serialized field, in the same order as the IDs. All flags are false until a
    /// setter or Read assigns the matching property.
    /// </summary>
    [Serializable]
    public struct Isset {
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
      public bool bonusGameStage;
      public bool bonusGameAccMoney;
      public bool bonusGameAccMultiple;
      public bool finalRewardMoney;
    }

    /// <summary>
    /// Nothing is assigned here, so every flag stays false. A Write straight after construction
    /// emits only the struct framing and the stop marker.
    /// </summary>
    public SlotMachineA0_ReconnectGameInfo() {
    }

    /// <summary>
    /// Decodes one struct from the protocol's current position. The fields may arrive in any order,
    /// and any subset may be present. Fields absent from the stream keep their previous values and
    /// flags, because nothing is reset first.
    /// </summary>
    public void Read (TProtocol iprot)
    {
      TField field;
      iprot.ReadStructBegin();
      // Each pass consumes one field header. The loop ends only at a header of type Stop, which is
      // what Write's WriteFieldStop produces.
      while (true)
      {
        field = iprot.ReadFieldBegin();
        if (field.Type == TType.Stop) { 
          break;
        }
        // Each known ID also checks the wire type. On a mismatch the value is skipped, not
        // misread, which keeps the stream aligned for the next header and leaves that property
        // untouched.
        switch (field.ID)
        {
          case 1:
            if (field.Type == TType.I32) {
              State = iprot.ReadI32();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 2:
            if (field.Type == TType.I64) {
              PlayerMoney = iprot.ReadI64();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 3:
            if (field.Type == TType.I32) {
              BetMoneyPerLine = iprot.ReadI32();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 4:
            if (field.Type == TType.I32) {
              BetLineCount = iprot.ReadI32();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 5:
            if (field.Type == TType.I32) {
              MaxBetLineCount = iprot.ReadI32();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 6:
            if (field.Type == TType.List) {
              {
                // A new list replaces any earlier one, so decoding twice into the same object does
                // not append to old contents. A count of 0 still yields an empty, non-null list
                // with its flag set.
                BetMoneyTable = new List<int>();
                // The list header gives the element count that bounds the loop. ReadListEnd must
                // follow the last element to close the list framing.
                TList _list141 = iprot.ReadListBegin();
                for( int _i142 = 0; _i142 < _list141.Count; ++_i142)
                {
                  int _elem143 = 0;
                  _elem143 = iprot.ReadI32();
                  BetMoneyTable.Add(_elem143);
                }
                iprot.ReadListEnd();
              }
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 7:
            if (field.Type == TType.List) {
              {
                WinLevelTable = new List<SlotMachineA0_WinLevelInfo>();
                TList _list144 = iprot.ReadListBegin();
                for( int _i145 = 0; _i145 < _list144.Count; ++_i145)
                {
                  SlotMachineA0_WinLevelInfo _elem146 = new SlotMachineA0_WinLevelInfo();
                  _elem146 = new SlotMachineA0_WinLevelInfo();
                  // Each element decodes its own struct from the same protocol. It consumes
                  // exactly its own bytes before the next element begins.
                  _elem146.Read(iprot);
                  WinLevelTable.Add(_elem146);
                }
                iprot.ReadListEnd();
              }
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 8:
            if (field.Type == TType.List) {
              {
                // Three nested loops, each driven by its own list header. For example, an outer
                // count of 2 with 5 inner lists of 3 ints each reads 2×5×3 = 30 I32 values.
                // ReadListEnd closes the innermost list first and the outermost last.
                ReelTables = new List<List<List<int>>>();
                TList _list147 = iprot.ReadListBegin();
                for( int _i148 = 0; _i148 < _list147.Count; ++_i148)
                {
                  List<List<int>> _elem149 = new List<List<int>>();
                  _elem149 = new List<List<int>>();
                  {
                    TList _list150 = iprot.ReadListBegin();
                    for( int _i151 = 0; _i151 < _list150.Count; ++_i151)
                    {
                      List<int> _elem152 = new List<int>();
                      _elem152 = new List<int>();
                      {
                        TList _list153 = iprot.ReadListBegin();
                        for( int _i154 = 0; _i154 < _list153.Count; ++_i154)
                        {
                          int _elem155 = 0;
                          _elem155 = iprot.ReadI32();
                          _elem152.Add(_elem155);
                        }
                        iprot.ReadListEnd();
                      }
                      // The finished innermost list is added to its parent only after its own
                      // ReadListEnd, matching the order in which Write closes the lists.
                      _elem149.Add(_elem152);
                    }
                    iprot.ReadListEnd();
                  }
                  ReelTables.Add(_elem149);
                }
                iprot.ReadListEnd();
              }
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 9:
            if (field.Type == TType.List) {
              {
                // Same pattern as ReelTables with one fewer level. For example, 4 rows of 5 ints
                // read 20 I32 values inside 5 list framings.
                PayTable = new List<List<int>>();
                TList _list156 = iprot.ReadListBegin();
                for( int _i157 = 0; _i157 < _list156.Count; ++_i157)
                {
                  List<int> _elem158 = new List<int>();
                  _elem158 = new List<int>();
                  {
                    TList _list159 = iprot.ReadListBegin();
                    for( int _i160 = 0; _i160 < _list159.Count; ++_i160)
                    {
                      int _elem161 = 0;
                      _elem161 = iprot.ReadI32();
                      _elem158.Add(_elem161);
                    }
                    iprot.ReadListEnd();
                  }
                  PayTable.Add(_elem158);
                }
                iprot.ReadListEnd();
              }
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 10:
            if (field.Type == TType.I32) {
              ReelTableIndex = iprot.ReadI32();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 11:
            if (field.Type == TType.List) {
              {
                ReelIndices = new List<int>();
                TList _list162 = iprot.ReadListBegin();
                for( int _i163 = 0; _i163 < _list162.Count; ++_i163)
                {
                  int _elem164 = 0;
                  _elem164 = iprot.ReadI32();
                  ReelIndices.Add(_elem164);
                }
                iprot.ReadListEnd();
              }
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 12:
            if (field.Type == TType.I32) {
              FreeSpinCount = iprot.ReadI32();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 13:
            if (field.Type == TType.I64) {
              FreeSpinAccMoney = iprot.ReadI64();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 14:
            if (field.Type == TType.List) {
              {
                // Replaces any earlier list. Each BonusItem reads itself, as in the WinLevelTable
                // case.
                BonusShotSelectedItems = new List<SlotMachineA0_BonusItem>();
                TList _list165 = iprot.ReadListBegin();
                for( int _i166 = 0; _i166 < _list165.Count; ++_i166)
                {
                  SlotMachineA0_BonusItem _elem167 = new SlotMachineA0_BonusItem();
                  _elem167 = new SlotMachineA0_BonusItem();
                  _elem167.Read(iprot);
                  BonusShotSelectedItems.Add(_elem167);
                }
                iprot.ReadListEnd();
              }
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 15:
            if (field.Type == TType.I32) {
              BonusShotCount = iprot.ReadI32();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 16:
            if (field.Type == TType.I32) {
              BonusGameStage = iprot.ReadI32();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 17:
            if (field.Type == TType.I64) {
              BonusGameAccMoney = iprot.ReadI64();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 18:
            if (field.Type == TType.I32) {
              BonusGameAccMultiple = iprot.ReadI32();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 19:
            if (field.Type == TType.I64) {
              FinalRewardMoney = iprot.ReadI64();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          // An unrecognized ID is skipped whole, whatever its type. A stream carrying extra fields
          // therefore still decodes the known ones.
          default: 
            TProtocolUtil.Skip(iprot, field.Type);
            break;
        }
        // Called after every field, including skipped ones, so the protocol's field framing stays
        // balanced.
        iprot.ReadFieldEnd();
      }
      iprot.ReadStructEnd();
    }

    /// <summary>
    /// Emits the fields in ascending ID order, each guarded by its flag. Read does not depend on
    /// this order, but output is deterministic for a given object.
    /// </summary>
    public void Write(TProtocol oprot) {
      TStruct struc = new TStruct("SlotMachineA0_ReconnectGameInfo");
      oprot.WriteStructBegin(struc);
      // One TField instance is reused. Every block overwrites Name, Type and ID before
      // WriteFieldBegin, so no value carries over from the previous field.
      TField field = new TField();
      // Scalar fields are gated only by the flag. An explicitly assigned 0 is written, while a
      // never-assigned field is omitted even though both hold 0.
      if (__isset.state) {
        field.Name = "state";
        field.Type = TType.I32;
        field.ID = 1;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32(State);
        oprot.WriteFieldEnd();
      }
      if (__isset.playerMoney) {
        field.Name = "playerMoney";
        field.Type = TType.I64;
        field.ID = 2;
        oprot.WriteFieldBegin(field);
        oprot.WriteI64(PlayerMoney);
        oprot.WriteFieldEnd();
      }
      if (__isset.betMoneyPerLine) {
        field.Name = "betMoneyPerLine";
        field.Type = TType.I32;
        field.ID = 3;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32(BetMoneyPerLine);
        oprot.WriteFieldEnd();
      }
      if (__isset.betLineCount) {
        field.Name = "betLineCount";
        field.Type = TType.I32;
        field.ID = 4;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32(BetLineCount);
        oprot.WriteFieldEnd();
      }
      if (__isset.maxBetLineCount) {
        field.Name = "maxBetLineCount";
        field.Type = TType.I32;
        field.ID = 5;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32(MaxBetLineCount);
        oprot.WriteFieldEnd();
      }
      // List fields need both a non-null list and a set flag. Either condition alone leaves the
      // field out.
      if (BetMoneyTable != null && __isset.betMoneyTable) {
        field.Name = "betMoneyTable";
        field.Type = TType.List;
        field.ID = 6;
        oprot.WriteFieldBegin(field);
        {
          // The list header carries the element type and the count taken from Count before any
          // element is written. The reader sizes its loop from that count.
          oprot.WriteListBegin(new TList(TType.I32, BetMoneyTable.Count));
          foreach (int _iter168 in BetMoneyTable)
          {
            oprot.WriteI32(_iter168);
          }
          oprot.WriteListEnd();
        }
        oprot.WriteFieldEnd();
      }
      if (WinLevelTable != null && __isset.winLevelTable) {
        field.Name = "winLevelTable";
        field.Type = TType.List;
        field.ID = 7;
        oprot.WriteFieldBegin(field);
        {
          // Elements are declared as Struct, and each one writes its own fields and stop marker.
          oprot.WriteListBegin(new TList(TType.Struct, WinLevelTable.Count));
          foreach (SlotMachineA0_WinLevelInfo _iter169 in WinLevelTable)
          {
            _iter169.Write(oprot);
          }
          oprot.WriteListEnd();
        }
        oprot.WriteFieldEnd();
      }
      if (ReelTables != null && __isset.reelTables) {
        field.Name = "reelTables";
        field.Type = TType.List;
        field.ID = 8;
        oprot.WriteFieldBegin(field);
        {
          // The outer two headers declare List as the element type. Only the innermost header
          // declares I32, mirroring the three loops in Read.
          oprot.WriteListBegin(new TList(TType.List, ReelTables.Count));
          foreach (List<List<int>> _iter170 in ReelTables)
          {
            {
              // Each inner header uses the count of that particular inner list, so inner lists may
              // differ in length.
              oprot.WriteListBegin(new TList(TType.List, _iter170.Count));
              foreach (List<int> _iter171 in _iter170)
              {
                {
                  oprot.WriteListBegin(new TList(TType.I32, _iter171.Count));
                  foreach (int _iter172 in _iter171)
                  {
                    oprot.WriteI32(_iter172);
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
      if (PayTable != null && __isset.payTable) {
        field.Name = "payTable";
        field.Type = TType.List;
        field.ID = 9;
        oprot.WriteFieldBegin(field);
        {
          // Two-level version of the ReelTables layout: list-of-List header, then one I32 list per
          // row.
          oprot.WriteListBegin(new TList(TType.List, PayTable.Count));
          foreach (List<int> _iter173 in PayTable)
          {
            {
              oprot.WriteListBegin(new TList(TType.I32, _iter173.Count));
              foreach (int _iter174 in _iter173)
              {
                oprot.WriteI32(_iter174);
              }
              oprot.WriteListEnd();
            }
          }
          oprot.WriteListEnd();
        }
        oprot.WriteFieldEnd();
      }
      if (__isset.reelTableIndex) {
        field.Name = "reelTableIndex";
        field.Type = TType.I32;
        field.ID = 10;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32(ReelTableIndex);
        oprot.WriteFieldEnd();
      }
      if (ReelIndices != null && __isset.reelIndices) {
        field.Name = "reelIndices";
        field.Type = TType.List;
        field.ID = 11;
        oprot.WriteFieldBegin(field);
        {
          oprot.WriteListBegin(new TList(TType.I32, ReelIndices.Count));
          foreach (int _iter175 in ReelIndices)
          {
            oprot.WriteI32(_iter175);
          }
          oprot.WriteListEnd();
        }
        oprot.WriteFieldEnd();
      }
      if (__isset.freeSpinCount) {
        field.Name = "freeSpinCount";
        field.Type = TType.I32;
        field.ID = 12;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32(FreeSpinCount);
        oprot.WriteFieldEnd();
      }
      if (__isset.freeSpinAccMoney) {
        field.Name = "freeSpinAccMoney";
        field.Type = TType.I64;
        field.ID = 13;
        oprot.WriteFieldBegin(field);
        oprot.WriteI64(FreeSpinAccMoney);
        oprot.WriteFieldEnd();
      }
      if (BonusShotSelectedItems != null && __isset.bonusShotSelectedItems) {
        field.Name = "bonusShotSelectedItems";
        field.Type = TType.List;
        field.ID = 14;
        oprot.WriteFieldBegin(field);
        {
          oprot.WriteListBegin(new TList(TType.Struct, BonusShotSelectedItems.Count));
          foreach (SlotMachineA0_BonusItem _iter176 in BonusShotSelectedItems)
          {
            _iter176.Write(oprot);
          }
          oprot.WriteListEnd();
        }
        oprot.WriteFieldEnd();
      }
      if (__isset.bonusShotCount) {
        field.Name = "bonusShotCount";
        field.Type = TType.I32;
        field.ID = 15;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32(BonusShotCount);
        oprot.WriteFieldEnd();
      }
      if (__isset.bonusGameStage) {
        field.Name = "bonusGameStage";
        field.Type = TType.I32;
        field.ID = 16;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32(BonusGameStage);
        oprot.WriteFieldEnd();
      }
      if (__isset.bonusGameAccMoney) {
        field.Name = "bonusGameAccMoney";
        field.Type = TType.I64;
        field.ID = 17;
        oprot.WriteFieldBegin(field);
        oprot.WriteI64(BonusGameAccMoney);
        oprot.WriteFieldEnd();
      }
      if (__isset.bonusGameAccMultiple) {
        field.Name = "bonusGameAccMultiple";
        field.Type = TType.I32;
        field.ID = 18;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32(BonusGameAccMultiple);
        oprot.WriteFieldEnd();
      }
      if (__isset.finalRewardMoney) {
        field.Name = "finalRewardMoney";
        field.Type = TType.I64;
        field.ID = 19;
        oprot.WriteFieldBegin(field);
        oprot.WriteI64(FinalRewardMoney);
        oprot.WriteFieldEnd();
      }
      // The stop marker is what ends the field loop in Read on the receiving side. Omitting it
      // would make the reader consume whatever bytes follow as another field header.
      oprot.WriteFieldStop();
      oprot.WriteStructEnd();
    }

    /// <summary>
    /// Prints all nineteen properties whether or not their flags are set, so unset values appear as
    /// 0.
    /// </summary>
    public override string ToString() {
      StringBuilder __sb = new StringBuilder("SlotMachineA0_ReconnectGameInfo(");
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
      // StringBuilder.Append(object) uses the list's own ToString, which gives the type name
      // rather than its elements. A null list appends nothing after the label.
      __sb.Append(BetMoneyTable);
      __sb.Append(",WinLevelTable: ");
      __sb.Append(WinLevelTable);
      __sb.Append(",ReelTables: ");
      __sb.Append(ReelTables);
      __sb.Append(",PayTable: ");
      __sb.Append(PayTable);
      __sb.Append(",ReelTableIndex: ");
      __sb.Append(ReelTableIndex);
      __sb.Append(",ReelIndices: ");
      __sb.Append(ReelIndices);
      __sb.Append(",FreeSpinCount: ");
      __sb.Append(FreeSpinCount);
      __sb.Append(",FreeSpinAccMoney: ");
      __sb.Append(FreeSpinAccMoney);
      __sb.Append(",BonusShotSelectedItems: ");
      __sb.Append(BonusShotSelectedItems);
      __sb.Append(",BonusShotCount: ");
      __sb.Append(BonusShotCount);
      __sb.Append(",BonusGameStage: ");
      __sb.Append(BonusGameStage);
      __sb.Append(",BonusGameAccMoney: ");
      __sb.Append(BonusGameAccMoney);
      __sb.Append(",BonusGameAccMultiple: ");
      __sb.Append(BonusGameAccMultiple);
      __sb.Append(",FinalRewardMoney: ");
      __sb.Append(FinalRewardMoney);
      __sb.Append(")");
      return __sb.ToString();
    }

  }

}
