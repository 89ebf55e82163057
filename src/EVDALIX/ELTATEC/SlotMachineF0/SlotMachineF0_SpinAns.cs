/**
 * Thrift message of the game protocol (sync TBinaryProtocol struct).
 * Field ids are this project's own; the stand-in server uses this class, so both sides agree.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Thrift.Protocol;

namespace EVDALIX.ELTATEC.SlotMachineF0
{
  /// <summary>
  /// Answer to a spin: the evaluated matrix and line wins, the event (GameID, a SlotMachineF0_GameID) and the free spins it gives.
  /// </summary>
  [Serializable]
  public partial class SlotMachineF0_SpinAns : TBase
  {
    /// <summary>
    /// The fields start at 0 or null. Write sends a field only after its property has been
    /// assigned, which raises the matching __isset flag.
    /// </summary>
    private int _errorCode;
    private int _gameID;
    /// <summary>
    /// This is held by reference. Its contents are decoded by its own Read and encoded by its own
    /// Write, each called from this message's Read and Write.
    /// </summary>
    private SlotMachineF0_MatrixLineWins _normSpin;
    private List<SlotMachineF0_FreeSpin> _freeSpins;
    private int _freeSpinMultiplier;
    private List<int> _bonusLongWildAt;
    private int _bonusBigSymbol;
    private List<int> _bonusBigSymbolAt;
    private int _girlTouchAt;
    /// <summary>
    /// MoneyAfterSpin is the only 64-bit integer here; both Read and Write treat it as I64.
    /// </summary>
    private long _moneyAfterSpin;
    private int _winLevel;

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

    public int GameID
    {
      get
      {
        return _gameID;
      }
      set
      {
        __isset.gameID = true;
        this._gameID = value;
      }
    }

    public SlotMachineF0_MatrixLineWins NormSpin
    {
      get
      {
        return _normSpin;
      }
      set
      {
        // Assigning NormSpin, even to null, raises the flag, so Write also checks for null before
        // encoding it.
        __isset.normSpin = true;
        this._normSpin = value;
      }
    }

    public List<SlotMachineF0_FreeSpin> FreeSpins
    {
      get
      {
        return _freeSpins;
      }
      set
      {
        // The setter stores the list as given, so entries added later through the getter are
        // included in the next Write.
        __isset.freeSpins = true;
        this._freeSpins = value;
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

    public List<int> BonusLongWildAt
    {
      get
      {
        return _bonusLongWildAt;
      }
      set
      {
        __isset.bonusLongWildAt = true;
        this._bonusLongWildAt = value;
      }
    }

    public int BonusBigSymbol
    {
      get
      {
        return _bonusBigSymbol;
      }
      set
      {
        __isset.bonusBigSymbol = true;
        this._bonusBigSymbol = value;
      }
    }

    public List<int> BonusBigSymbolAt
    {
      get
      {
        return _bonusBigSymbolAt;
      }
      set
      {
        __isset.bonusBigSymbolAt = true;
        this._bonusBigSymbolAt = value;
      }
    }

    public int GirlTouchAt
    {
      get
      {
        return _girlTouchAt;
      }
      set
      {
        __isset.girlTouchAt = true;
        this._girlTouchAt = value;
      }
    }

    public long MoneyAfterSpin
    {
      get
      {
        return _moneyAfterSpin;
      }
      set
      {
        __isset.moneyAfterSpin = true;
        this._moneyAfterSpin = value;
      }
    }

    public int WinLevel
    {
      get
      {
        return _winLevel;
      }
      set
      {
        __isset.winLevel = true;
        this._winLevel = value;
      }
    }


    /// <summary>
    /// The flags are public. Lowering one, for example __isset.winLevel = false, leaves that field
    /// out of Write while its value stays in place.
    /// </summary>
    public Isset __isset;
    [Serializable]
    public struct Isset
    {
      public bool errorCode;
      public bool gameID;
      public bool normSpin;
      public bool freeSpins;
      public bool freeSpinMultiplier;
      public bool bonusLongWildAt;
      public bool bonusBigSymbol;
      public bool bonusBigSymbolAt;
      public bool girlTouchAt;
      public bool moneyAfterSpin;
      public bool winLevel;
    }

    /// <summary>
    /// Nothing is assigned here, so the lists and NormSpin stay null and no flag is set until a
    /// property is assigned or Read runs.
    /// </summary>
    public SlotMachineF0_SpinAns()
    {
    }

    /// <summary>
    /// Fields can arrive in any order. Each known id is taken only with its expected wire type and
    /// stored through its property; anything else is skipped whole so the stream stays aligned.
    /// Fields not on the wire keep their earlier values.
    /// </summary>
    public void Read(TProtocol iprot)
    {
      TField field;
      iprot.ReadStructBegin();
      while (true)
      {
        field = iprot.ReadFieldBegin();
        // Stop ends this struct's field loop; there is no other exit.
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
            // GameID must be I32. Any other type under id 2 is skipped and GameID keeps its value.
            if (field.Type == TType.I32)
            {
              GameID = iprot.ReadI32();
            }
            else
            {
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 3:
            // The new object is assigned before its Read runs, so NormSpin is already set and
            // flagged even if that Read fails partway. Decoding here resumes with the next outer
            // field once it returns.
            if (field.Type == TType.Struct)
            {
              NormSpin = new SlotMachineF0_MatrixLineWins();
              NormSpin.Read(iprot);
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
                // Each occurrence of id 4 builds a new list. A header count of 2 creates two
                // SlotMachineF0_FreeSpin objects, each reading itself from the stream in turn.
                FreeSpins = new List<SlotMachineF0_FreeSpin>();
                TList _list1 = iprot.ReadListBegin();
                for (int _i1 = 0; _i1 < _list1.Count; ++_i1)
                {
                  SlotMachineF0_FreeSpin _elem1;
                  // Each element gets its own fresh object, so no two entries share an instance.
                  _elem1 = new SlotMachineF0_FreeSpin();
                  _elem1.Read(iprot);
                  FreeSpins.Add(_elem1);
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
              FreeSpinMultiplier = iprot.ReadI32();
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
                // BonusLongWildAt is rebuilt from scratch. A header count of 0 yields an empty,
                // non-null list with the flag raised.
                BonusLongWildAt = new List<int>();
                TList _list2 = iprot.ReadListBegin();
                for (int _i2 = 0; _i2 < _list2.Count; ++_i2)
                {
                  int _elem2;
                  _elem2 = iprot.ReadI32();
                  BonusLongWildAt.Add(_elem2);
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
            if (field.Type == TType.I32)
            {
              BonusBigSymbol = iprot.ReadI32();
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
                // This is the same list shape as field 6 but under id 8. The two lists are read
                // independently, and a repeat of either id replaces only that list.
                BonusBigSymbolAt = new List<int>();
                TList _list3 = iprot.ReadListBegin();
                for (int _i3 = 0; _i3 < _list3.Count; ++_i3)
                {
                  int _elem3;
                  _elem3 = iprot.ReadI32();
                  BonusBigSymbolAt.Add(_elem3);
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
            if (field.Type == TType.I32)
            {
              GirlTouchAt = iprot.ReadI32();
            }
            else
            {
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 10:
            if (field.Type == TType.I64)
            {
              MoneyAfterSpin = iprot.ReadI64();
            }
            else
            {
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 11:
            if (field.Type == TType.I32)
            {
              WinLevel = iprot.ReadI32();
            }
            else
            {
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          default:
            // Ids outside 1 to 11 are skipped whole, so extra fields from a sender do not break
            // decoding.
            TProtocolUtil.Skip(iprot, field.Type);
            break;
        }
        // This closes each field, skipped or not, before the next header is read.
        iprot.ReadFieldEnd();
      }
      iprot.ReadStructEnd();
    }

    /// <summary>
    /// Flagged fields are emitted in ascending id order 1 to 11, then the stop marker. The struct
    /// field and each list of structs delegate to each object's own Write between the field header
    /// and footer.
    /// </summary>
    public void Write(TProtocol oprot)
    {
      TStruct struc = new TStruct("SlotMachineF0_SpinAns");
      oprot.WriteStructBegin(struc);
      // One TField is refilled per field, so every block sets Name, Type and ID before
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
      if (__isset.gameID)
      {
        field.Name = "GameID";
        field.Type = TType.I32;
        field.ID = 2;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32(GameID);
        oprot.WriteFieldEnd();
      }
      // Both the flag and a non-null value are required, so NormSpin = null omits field 3 even
      // though the flag is raised.
      if (NormSpin != null && __isset.normSpin)
      {
        field.Name = "NormSpin";
        field.Type = TType.Struct;
        field.ID = 3;
        oprot.WriteFieldBegin(field);
        NormSpin.Write(oprot);
        oprot.WriteFieldEnd();
      }
      if (FreeSpins != null && __isset.freeSpins)
      {
        field.Name = "FreeSpins";
        field.Type = TType.List;
        field.ID = 4;
        oprot.WriteFieldBegin(field);
        {
          // The header declares Struct elements and the current count, and the foreach then calls
          // Write once per counted element in list order.
          oprot.WriteListBegin(new TList(TType.Struct, FreeSpins.Count));
          foreach (SlotMachineF0_FreeSpin _iter4 in FreeSpins)
          {
            _iter4.Write(oprot);
          }
          oprot.WriteListEnd();
        }
        oprot.WriteFieldEnd();
      }
      if (__isset.freeSpinMultiplier)
      {
        field.Name = "FreeSpinMultiplier";
        field.Type = TType.I32;
        field.ID = 5;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32(FreeSpinMultiplier);
        oprot.WriteFieldEnd();
      }
      if (BonusLongWildAt != null && __isset.bonusLongWildAt)
      {
        field.Name = "BonusLongWildAt";
        field.Type = TType.List;
        field.ID = 6;
        oprot.WriteFieldBegin(field);
        {
          // The count is taken from the list at this point. With entries 1 and 3, the header says
          // 2 and two WriteI32 calls follow.
          oprot.WriteListBegin(new TList(TType.I32, BonusLongWildAt.Count));
          foreach (int _iter5 in BonusLongWildAt)
          {
            oprot.WriteI32(_iter5);
          }
          oprot.WriteListEnd();
        }
        oprot.WriteFieldEnd();
      }
      if (__isset.bonusBigSymbol)
      {
        field.Name = "BonusBigSymbol";
        field.Type = TType.I32;
        field.ID = 7;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32(BonusBigSymbol);
        oprot.WriteFieldEnd();
      }
      // The same null-and-flag rule as the other lists applies: an assigned null list is omitted,
      // and an empty one goes out with count 0.
      if (BonusBigSymbolAt != null && __isset.bonusBigSymbolAt)
      {
        field.Name = "BonusBigSymbolAt";
        field.Type = TType.List;
        field.ID = 8;
        oprot.WriteFieldBegin(field);
        {
          oprot.WriteListBegin(new TList(TType.I32, BonusBigSymbolAt.Count));
          foreach (int _iter6 in BonusBigSymbolAt)
          {
            oprot.WriteI32(_iter6);
          }
          oprot.WriteListEnd();
        }
        oprot.WriteFieldEnd();
      }
      if (__isset.girlTouchAt)
      {
        field.Name = "GirlTouchAt";
        field.Type = TType.I32;
        field.ID = 9;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32(GirlTouchAt);
        oprot.WriteFieldEnd();
      }
      // This is written as I64 to match Read's type check for field 10.
      if (__isset.moneyAfterSpin)
      {
        field.Name = "MoneyAfterSpin";
        field.Type = TType.I64;
        field.ID = 10;
        oprot.WriteFieldBegin(field);
        oprot.WriteI64(MoneyAfterSpin);
        oprot.WriteFieldEnd();
      }
      if (__isset.winLevel)
      {
        field.Name = "WinLevel";
        field.Type = TType.I32;
        field.ID = 11;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32(WinLevel);
        oprot.WriteFieldEnd();
      }
      // This marks the end of this struct's fields for the reading side.
      oprot.WriteFieldStop();
      oprot.WriteStructEnd();
    }

    /// <summary>
    /// All eleven fields are printed regardless of flags. NormSpin uses its own ToString, while the
    /// lists show List's type name instead of their elements.
    /// </summary>
    public override string ToString()
    {
      StringBuilder __sb = new StringBuilder("SlotMachineF0_SpinAns(");
      __sb.Append("ErrorCode: ");
      __sb.Append(ErrorCode);
      __sb.Append(",GameID: ");
      __sb.Append(GameID);
      __sb.Append(",NormSpin: ");
      __sb.Append(NormSpin == null ? "<null>" : NormSpin.ToString());
      __sb.Append(",FreeSpins: ");
      __sb.Append(FreeSpins == null ? "<null>" : FreeSpins.ToString());
      __sb.Append(",FreeSpinMultiplier: ");
      __sb.Append(FreeSpinMultiplier);
      __sb.Append(",BonusLongWildAt: ");
      __sb.Append(BonusLongWildAt == null ? "<null>" : BonusLongWildAt.ToString());
      __sb.Append(",BonusBigSymbol: ");
      __sb.Append(BonusBigSymbol);
      __sb.Append(",BonusBigSymbolAt: ");
      __sb.Append(BonusBigSymbolAt == null ? "<null>" : BonusBigSymbolAt.ToString());
      __sb.Append(",GirlTouchAt: ");
      __sb.Append(GirlTouchAt);
      __sb.Append(",MoneyAfterSpin: ");
      __sb.Append(MoneyAfterSpin);
      __sb.Append(",WinLevel: ");
      __sb.Append(WinLevel);
      __sb.Append(")");
      return __sb.ToString();
    }
  }
}
