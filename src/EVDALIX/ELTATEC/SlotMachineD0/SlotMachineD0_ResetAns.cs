/**
 * Thrift message of the game protocol (sync TBinaryProtocol struct).
 * Field ids are this project's own; the stand-in server uses this class, so both sides agree.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Thrift.Protocol;

namespace EVDALIX.ELTATEC.SlotMachineD0
{
  /// <summary>
  /// Answer to the reset request: balance, bet and the machine tables.
  /// </summary>
  [Serializable]
  public partial class SlotMachineD0_ResetAns : TBase
  {
    /// <summary>
    /// Carries the reset answer (scalar settings plus nested int tables and win-level entries) and
    /// converts it to and from a Thrift protocol stream. Every property setter raises its flag in
    /// __isset, and Write emits only flagged fields, so assigning a backing field directly keeps
    /// that value off the wire. Read fills the object through the same setters, so fields that
    /// arrive are flagged and a received object can be written back out unchanged. Read and Write
    /// must agree on each field's numeric id (1 to 11) and wire type, or the receiving side skips
    /// the value. ToString gives a one-line dump for logging.
    /// </summary>
    private int _errorCode;
    private int _state;
    private long _money;
    private int _betMoneyPerLine;
    private int _betLineCount;
    private int _maxBetLineCount;
    private List<int> _betMoneyTable;
    private List<SlotMachineD0_WinLevelInfo> _winLevelTable;
    /// <summary>
    /// Three levels deep: an outer list of tables, each a list of rows, each row a list of ints;
    /// the freespin field below has the same shape and wire encoding.
    /// </summary>
    private List<List<List<int>>> _reelTables;
    private List<List<List<int>>> _reelTablesFreespin;
    /// <summary>
    /// Two levels deep: a list of int rows.
    /// </summary>
    private List<List<int>> _payTable;

    public int ErrorCode
    {
      get
      {
        return _errorCode;
      }
      set
      {
        // The flag is raised for any assigned value, zero included, so a field is omitted from
        // Write only when it was never assigned, not when it holds its default.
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

    public long Money
    {
      get
      {
        return _money;
      }
      set
      {
        __isset.money = true;
        this._money = value;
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
      set
      {
        __isset.betMoneyTable = true;
        // Assigning null still raises the flag, but Write also requires a non-null list, so the
        // field is omitted.
        this._betMoneyTable = value;
      }
    }

    public List<SlotMachineD0_WinLevelInfo> WinLevelTable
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

    public List<List<List<int>>> ReelTablesFreespin
    {
      get
      {
        return _reelTablesFreespin;
      }
      set
      {
        __isset.reelTablesFreespin = true;
        this._reelTablesFreespin = value;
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
    /// Public mutable flags: clearing one directly suppresses that field in Write without touching
    /// the stored value.
    /// </summary>
    public Isset __isset;
    [Serializable]
    public struct Isset
    {
      public bool errorCode;
      public bool state;
      public bool money;
      public bool betMoneyPerLine;
      public bool betLineCount;
      public bool maxBetLineCount;
      public bool betMoneyTable;
      public bool winLevelTable;
      public bool reelTables;
      public bool reelTablesFreespin;
      public bool payTable;
    }

    public SlotMachineD0_ResetAns()
    {
    }

    /// <summary>
    /// Loops over fields until the Stop marker that Write ends with. An unknown id, or a known id
    /// with an unexpected wire type, is skipped, so that property keeps its previous value and
    /// flag. Read does not clear the object first, so fields absent from the stream also keep
    /// whatever they held.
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
        // Dispatch is by numeric id, not by field name; the names Write sends play no part in
        // matching here.
        switch (field.ID)
        {
          case 1:
            // Checking the type before reading keeps the stream aligned: reading an I32 from, say,
            // an I64 field would consume the wrong byte count and corrupt every later field.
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
            if (field.Type == TType.I64)
            {
              Money = iprot.ReadI64();
            }
            else
            {
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 4:
            if (field.Type == TType.I32)
            {
              BetMoneyPerLine = iprot.ReadI32();
            }
            else
            {
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 5:
            if (field.Type == TType.I32)
            {
              BetLineCount = iprot.ReadI32();
            }
            else
            {
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 6:
            if (field.Type == TType.I32)
            {
              MaxBetLineCount = iprot.ReadI32();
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
                // A fresh list replaces any earlier one, so if id 7 appears twice only the last
                // occurrence survives.
                BetMoneyTable = new List<int>();
                TList _list1 = iprot.ReadListBegin();
                // The loop runs exactly the count from the list header; with Count 3 it makes
                // three ReadI32 calls. The element type in the header is not checked, so elements
                // are always read as I32.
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
          case 8:
            if (field.Type == TType.List)
            {
              {
                WinLevelTable = new List<SlotMachineD0_WinLevelInfo>();
                TList _list2 = iprot.ReadListBegin();
                for (int _i2 = 0; _i2 < _list2.Count; ++_i2)
                {
                  SlotMachineD0_WinLevelInfo _elem2;
                  _elem2 = new SlotMachineD0_WinLevelInfo();
                  // Each entry parses its own nested struct, consuming input up to that struct's
                  // own Stop marker before the next entry begins.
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
          case 9:
            if (field.Type == TType.List)
            {
              {
                // Counts at each level come from their own headers. Example: an outer count of 2,
                // each with 3 rows of 5 ints, makes 2 × 3 × 5 = 30 ReadI32 calls and 1 + 2 + 6 = 9
                // ReadListBegin calls.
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
                        // Each ReadListEnd pairs with the ReadListBegin at the same depth; the
                        // pairing has to hold at every level for protocols that track list
                        // boundaries.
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
          case 10:
            if (field.Type == TType.List)
            {
              {
                // Same three-level decoding as id 9, filling the freespin tables instead.
                ReelTablesFreespin = new List<List<List<int>>>();
                TList _list6 = iprot.ReadListBegin();
                for (int _i6 = 0; _i6 < _list6.Count; ++_i6)
                {
                  List<List<int>> _elem6;
                  {
                    _elem6 = new List<List<int>>();
                    TList _list7 = iprot.ReadListBegin();
                    for (int _i7 = 0; _i7 < _list7.Count; ++_i7)
                    {
                      List<int> _elem7;
                      {
                        _elem7 = new List<int>();
                        TList _list8 = iprot.ReadListBegin();
                        for (int _i8 = 0; _i8 < _list8.Count; ++_i8)
                        {
                          int _elem8;
                          _elem8 = iprot.ReadI32();
                          _elem7.Add(_elem8);
                        }
                        iprot.ReadListEnd();
                      }
                      _elem6.Add(_elem7);
                    }
                    iprot.ReadListEnd();
                  }
                  ReelTablesFreespin.Add(_elem6);
                }
                iprot.ReadListEnd();
              }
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
                // Two levels: each outer entry is a row whose ints are read using the inner
                // header's count.
                PayTable = new List<List<int>>();
                TList _list9 = iprot.ReadListBegin();
                for (int _i9 = 0; _i9 < _list9.Count; ++_i9)
                {
                  List<int> _elem9;
                  {
                    _elem9 = new List<int>();
                    TList _list10 = iprot.ReadListBegin();
                    for (int _i10 = 0; _i10 < _list10.Count; ++_i10)
                    {
                      int _elem10;
                      _elem10 = iprot.ReadI32();
                      _elem9.Add(_elem10);
                    }
                    iprot.ReadListEnd();
                  }
                  PayTable.Add(_elem9);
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
            // Ids this class does not know are skipped whole, so a sender with extra fields can
            // still be parsed.
            TProtocolUtil.Skip(iprot, field.Type);
            break;
        }
        // Called after every field, skipped ones included, so the begin/end calls stay paired.
        iprot.ReadFieldEnd();
      }
      iprot.ReadStructEnd();
    }

    public void Write(TProtocol oprot)
    {
      // The struct name is passed to the protocol; dispatch in Read uses only the numeric ids.
      TStruct struc = new TStruct("SlotMachineD0_ResetAns");
      oprot.WriteStructBegin(struc);
      // One TField is reused for every field; each block overwrites Name, Type and ID before
      // WriteFieldBegin, so all three must be set in every block.
      TField field = new TField();
      // Scalar fields depend only on their flag.
      if (__isset.errorCode)
      {
        field.Name = "ErrorCode";
        field.Type = TType.I32;
        // Ids and types here must mirror the cases in Read, where id 1 is read only when it
        // arrives as I32.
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
      if (__isset.money)
      {
        field.Name = "Money";
        field.Type = TType.I64;
        field.ID = 3;
        oprot.WriteFieldBegin(field);
        // Money is the only 64-bit field; Read accepts id 3 only as I64.
        oprot.WriteI64(Money);
        oprot.WriteFieldEnd();
      }
      if (__isset.betMoneyPerLine)
      {
        field.Name = "BetMoneyPerLine";
        field.Type = TType.I32;
        field.ID = 4;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32(BetMoneyPerLine);
        oprot.WriteFieldEnd();
      }
      if (__isset.betLineCount)
      {
        field.Name = "BetLineCount";
        field.Type = TType.I32;
        field.ID = 5;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32(BetLineCount);
        oprot.WriteFieldEnd();
      }
      if (__isset.maxBetLineCount)
      {
        field.Name = "MaxBetLineCount";
        field.Type = TType.I32;
        field.ID = 6;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32(MaxBetLineCount);
        oprot.WriteFieldEnd();
      }
      // List fields need both the flag and a non-null value.
      if (BetMoneyTable != null && __isset.betMoneyTable)
      {
        field.Name = "BetMoneyTable";
        field.Type = TType.List;
        field.ID = 7;
        oprot.WriteFieldBegin(field);
        {
          // The header announces the element type and the count before any element, and the reader
          // trusts that count, so exactly Count values must follow.
          oprot.WriteListBegin(new TList(TType.I32, BetMoneyTable.Count));
          foreach (int _iter11 in BetMoneyTable)
          {
            oprot.WriteI32(_iter11);
          }
          oprot.WriteListEnd();
        }
        oprot.WriteFieldEnd();
      }
      if (WinLevelTable != null && __isset.winLevelTable)
      {
        field.Name = "WinLevelTable";
        field.Type = TType.List;
        field.ID = 8;
        oprot.WriteFieldBegin(field);
        {
          // Entries are announced as Struct and each writes its own fields and Stop marker, which
          // Read consumes through the entry's own Read.
          oprot.WriteListBegin(new TList(TType.Struct, WinLevelTable.Count));
          foreach (SlotMachineD0_WinLevelInfo _iter12 in WinLevelTable)
          {
            _iter12.Write(oprot);
          }
          oprot.WriteListEnd();
        }
        oprot.WriteFieldEnd();
      }
      if (ReelTables != null && __isset.reelTables)
      {
        field.Name = "ReelTables";
        field.Type = TType.List;
        field.ID = 9;
        oprot.WriteFieldBegin(field);
        {
          // Outer and middle headers declare List elements; only the innermost declares I32. Each
          // header's count comes from the list at that depth, so ragged tables (rows of different
          // lengths) survive a round trip.
          oprot.WriteListBegin(new TList(TType.List, ReelTables.Count));
          foreach (List<List<int>> _iter13 in ReelTables)
          {
            {
              oprot.WriteListBegin(new TList(TType.List, _iter13.Count));
              foreach (List<int> _iter14 in _iter13)
              {
                {
                  oprot.WriteListBegin(new TList(TType.I32, _iter14.Count));
                  foreach (int _iter15 in _iter14)
                  {
                    oprot.WriteI32(_iter15);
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
      if (ReelTablesFreespin != null && __isset.reelTablesFreespin)
      {
        field.Name = "ReelTablesFreespin";
        field.Type = TType.List;
        field.ID = 10;
        oprot.WriteFieldBegin(field);
        {
          // Same nested encoding as id 9, applied to the freespin tables.
          oprot.WriteListBegin(new TList(TType.List, ReelTablesFreespin.Count));
          foreach (List<List<int>> _iter16 in ReelTablesFreespin)
          {
            {
              oprot.WriteListBegin(new TList(TType.List, _iter16.Count));
              foreach (List<int> _iter17 in _iter16)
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
          }
          oprot.WriteListEnd();
        }
        oprot.WriteFieldEnd();
      }
      if (PayTable != null && __isset.payTable)
      {
        field.Name = "PayTable";
        field.Type = TType.List;
        field.ID = 11;
        oprot.WriteFieldBegin(field);
        {
          // Two levels: the outer header counts rows, and each row's header counts its ints.
          oprot.WriteListBegin(new TList(TType.List, PayTable.Count));
          foreach (List<int> _iter19 in PayTable)
          {
            {
              oprot.WriteListBegin(new TList(TType.I32, _iter19.Count));
              foreach (int _iter20 in _iter19)
              {
                oprot.WriteI32(_iter20);
              }
              oprot.WriteListEnd();
            }
          }
          oprot.WriteListEnd();
        }
        oprot.WriteFieldEnd();
      }
      // The Stop marker is what ends the loop in Read; without it the reader would read past the
      // struct.
      oprot.WriteFieldStop();
      oprot.WriteStructEnd();
    }

    /// <summary>
    /// All scalars are printed whether or not they are flagged, so an unset field shows 0. Lists
    /// are printed through List.ToString, which yields the type name rather than the elements; only
    /// null is distinguished, shown as &lt;null&gt;.
    /// </summary>
    public override string ToString()
    {
      StringBuilder __sb = new StringBuilder("SlotMachineD0_ResetAns(");
      __sb.Append("ErrorCode: ");
      __sb.Append(ErrorCode);
      __sb.Append(",State: ");
      __sb.Append(State);
      __sb.Append(",Money: ");
      __sb.Append(Money);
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
      __sb.Append(",ReelTablesFreespin: ");
      __sb.Append(ReelTablesFreespin == null ? "<null>" : ReelTablesFreespin.ToString());
      __sb.Append(",PayTable: ");
      __sb.Append(PayTable == null ? "<null>" : PayTable.ToString());
      __sb.Append(")");
      return __sb.ToString();
    }
  }
}
