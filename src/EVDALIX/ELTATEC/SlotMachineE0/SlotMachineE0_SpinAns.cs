/*
 * Holds one spin answer message read from and written to a Thrift protocol: three int fields,
 * seven nested structures and one long amount, each optional. Every property setter raises the
 * matching flag in __isset. Write uses those flags, and a non-null check for the nested
 * structures, to choose which fields go on the wire, so a field never assigned is left out rather
 * than sent as zero. Read walks the incoming fields until a Stop marker, picks each one by its
 * numeric ID and assigns it through the setters, so received fields become flagged as set.
 * ToString prints every field whatever its flag.
 */
namespace EVDALIX.ELTATEC.SlotMachineE0
{
  [global::System.Serializable]
  public class SlotMachineE0_SpinAns : Thrift.Protocol.TBase
  {
    /// <summary>
    /// The backing fields start at zero or null, so their values alone cannot tell "never set" from
    /// "set to zero". The matching flag in __isset carries that distinction.
    /// </summary>
    private int _errorCode;
    private int _gameID;
    private EVDALIX.ELTATEC.SlotMachineE0.SlotMachineE0_PaidSpin _paidSpin;
    private EVDALIX.ELTATEC.SlotMachineE0.SlotMachineE0_RandomFire _randomFire;
    private EVDALIX.ELTATEC.SlotMachineE0.SlotMachineE0_FixedMult1 _fixedMult1;
    private EVDALIX.ELTATEC.SlotMachineE0.SlotMachineE0_FixedMult2 _fixedMult2;
    private EVDALIX.ELTATEC.SlotMachineE0.SlotMachineE0_FreeSpinFire _freeSpinFire;
    private EVDALIX.ELTATEC.SlotMachineE0.SlotMachineE0_FreeSpinMatch _freeSpinMatch;
    private EVDALIX.ELTATEC.SlotMachineE0.SlotMachineE0_Jackpot _jackpot;
    private long _moneyAfterSpin;
    private int _winLevel;
    /// <summary>
    /// The flags are public and writable. Clearing one directly makes Write drop that field while
    /// its value stays in place. Raising one for a nested structure that is null still writes
    /// nothing.
    /// </summary>
    public Isset __isset;
    [global::System.Serializable]
    public struct Isset {
      public bool errorCode;
      public bool gameID;
      public bool paidSpin;
      public bool randomFire;
      public bool fixedMult1;
      public bool fixedMult2;
      public bool freeSpinFire;
      public bool freeSpinMatch;
      public bool jackpot;
      public bool moneyAfterSpin;
      public bool winLevel;
    }

    public int ErrorCode
    {
      get
      {
        return _errorCode;
      }
      set
      {
        // Any assignment raises the flag, including 0. For example, ErrorCode = 0 followed by
        // Write emits field 1 with value 0 instead of omitting it.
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

    public EVDALIX.ELTATEC.SlotMachineE0.SlotMachineE0_PaidSpin PaidSpin
    {
      get
      {
        return _paidSpin;
      }
      set
      {
        // Assigning null still raises the flag, but Write also requires a non-null value, so a
        // null PaidSpin is never sent.
        __isset.paidSpin = true;
        this._paidSpin = value;
      }
    }

    public EVDALIX.ELTATEC.SlotMachineE0.SlotMachineE0_RandomFire RandomFire
    {
      get
      {
        return _randomFire;
      }
      set
      {
        __isset.randomFire = true;
        this._randomFire = value;
      }
    }

    public EVDALIX.ELTATEC.SlotMachineE0.SlotMachineE0_FixedMult1 FixedMult1
    {
      get
      {
        return _fixedMult1;
      }
      set
      {
        __isset.fixedMult1 = true;
        this._fixedMult1 = value;
      }
    }

    public EVDALIX.ELTATEC.SlotMachineE0.SlotMachineE0_FixedMult2 FixedMult2
    {
      get
      {
        return _fixedMult2;
      }
      set
      {
        __isset.fixedMult2 = true;
        this._fixedMult2 = value;
      }
    }

    public EVDALIX.ELTATEC.SlotMachineE0.SlotMachineE0_FreeSpinFire FreeSpinFire
    {
      get
      {
        return _freeSpinFire;
      }
      set
      {
        __isset.freeSpinFire = true;
        this._freeSpinFire = value;
      }
    }

    public EVDALIX.ELTATEC.SlotMachineE0.SlotMachineE0_FreeSpinMatch FreeSpinMatch
    {
      get
      {
        return _freeSpinMatch;
      }
      set
      {
        __isset.freeSpinMatch = true;
        this._freeSpinMatch = value;
      }
    }

    public EVDALIX.ELTATEC.SlotMachineE0.SlotMachineE0_Jackpot Jackpot
    {
      get
      {
        return _jackpot;
      }
      set
      {
        __isset.jackpot = true;
        this._jackpot = value;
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
    /// Fills this instance from the protocol stream without clearing it first. Fields absent from
    /// the stream keep their earlier values and flags when an instance is reused. The IDs 1 to 11
    /// matched here must stay the same as those used in Write.
    /// </summary>
    public void Read (Thrift.Protocol.TProtocol iprot)
    {
      iprot.ReadStructBegin();
      while (true)
      {
        Thrift.Protocol.TField field = iprot.ReadFieldBegin();
        // The Stop marker ends the struct. No ReadFieldEnd is issued for it, because the loop
        // leaves before reaching that call.
        if (field.Type == Thrift.Protocol.TType.Stop) { 
          break;
        }
        // A known ID that arrives with an unexpected wire type is skipped instead of failing. That
        // leaves the property and its flag as they were.
        switch (field.ID)
        {
          case 1:
            if (field.Type == Thrift.Protocol.TType.I32) {
              ErrorCode = iprot.ReadI32();
            } else { 
              Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 2:
            if (field.Type == Thrift.Protocol.TType.I32) {
              GameID = iprot.ReadI32();
            } else { 
              Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 3:
            if (field.Type == Thrift.Protocol.TType.Struct) {
              // A fresh nested object is built for each occurrence, so a repeated field ID
              // replaces the earlier structure rather than merging into it. The last occurrence
              // wins.
              PaidSpin = new EVDALIX.ELTATEC.SlotMachineE0.SlotMachineE0_PaidSpin();
              PaidSpin.Read(iprot);
            } else { 
              Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 4:
            if (field.Type == Thrift.Protocol.TType.Struct) {
              RandomFire = new EVDALIX.ELTATEC.SlotMachineE0.SlotMachineE0_RandomFire();
              RandomFire.Read(iprot);
            } else { 
              Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 5:
            if (field.Type == Thrift.Protocol.TType.Struct) {
              FixedMult1 = new EVDALIX.ELTATEC.SlotMachineE0.SlotMachineE0_FixedMult1();
              FixedMult1.Read(iprot);
            } else { 
              Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 6:
            if (field.Type == Thrift.Protocol.TType.Struct) {
              FixedMult2 = new EVDALIX.ELTATEC.SlotMachineE0.SlotMachineE0_FixedMult2();
              FixedMult2.Read(iprot);
            } else { 
              Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 7:
            if (field.Type == Thrift.Protocol.TType.Struct) {
              FreeSpinFire = new EVDALIX.ELTATEC.SlotMachineE0.SlotMachineE0_FreeSpinFire();
              FreeSpinFire.Read(iprot);
            } else { 
              Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 8:
            if (field.Type == Thrift.Protocol.TType.Struct) {
              FreeSpinMatch = new EVDALIX.ELTATEC.SlotMachineE0.SlotMachineE0_FreeSpinMatch();
              FreeSpinMatch.Read(iprot);
            } else { 
              Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 9:
            if (field.Type == Thrift.Protocol.TType.Struct) {
              Jackpot = new EVDALIX.ELTATEC.SlotMachineE0.SlotMachineE0_Jackpot();
              Jackpot.Read(iprot);
            } else { 
              Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 10:
            // Field 10 is accepted only as a 64-bit integer. A 32-bit encoding of it is skipped
            // and MoneyAfterSpin stays unchanged.
            if (field.Type == Thrift.Protocol.TType.I64) {
              MoneyAfterSpin = iprot.ReadI64();
            } else { 
              Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 11:
            if (field.Type == Thrift.Protocol.TType.I32) {
              WinLevel = iprot.ReadI32();
            } else { 
              Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          default: 
            // Unknown IDs are skipped by their declared type, so fields this class does not know
            // do not stop the rest of the struct from being read.
            Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
            break;
        }
        // Every field handled or skipped inside the loop is closed here, pairing with the
        // ReadFieldBegin above.
        iprot.ReadFieldEnd();
      }
      iprot.ReadStructEnd();
    }

    /// <summary>
    /// Emits the flagged fields in ascending ID order, from 1 to 11, and then the Stop marker. A
    /// reader therefore sees at most eleven fields per struct.
    /// </summary>
    public void Write(Thrift.Protocol.TProtocol oprot) {
      Thrift.Protocol.TStruct struc = new Thrift.Protocol.TStruct("SlotMachineE0_SpinAns");
      oprot.WriteStructBegin(struc);
      // One TField is reused for every field. Each block overwrites Name, Type and ID before
      // WriteFieldBegin, so all three must be set in any block that is added.
      Thrift.Protocol.TField field = new Thrift.Protocol.TField();
      if (__isset.errorCode) {
        field.Name = "errorCode";
        field.Type = Thrift.Protocol.TType.I32;
        field.ID = 1;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32(ErrorCode);
        oprot.WriteFieldEnd();
      }
      if (__isset.gameID) {
        field.Name = "gameID";
        field.Type = Thrift.Protocol.TType.I32;
        field.ID = 2;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32(GameID);
        oprot.WriteFieldEnd();
      }
      // Both the flag and a non-null value are required. The nested structure writes its own
      // begin, fields and end inside this field.
      if (PaidSpin != null && __isset.paidSpin) {
        field.Name = "paidSpin";
        field.Type = Thrift.Protocol.TType.Struct;
        field.ID = 3;
        oprot.WriteFieldBegin(field);
        PaidSpin.Write(oprot);
        oprot.WriteFieldEnd();
      }
      if (RandomFire != null && __isset.randomFire) {
        field.Name = "randomFire";
        field.Type = Thrift.Protocol.TType.Struct;
        field.ID = 4;
        oprot.WriteFieldBegin(field);
        RandomFire.Write(oprot);
        oprot.WriteFieldEnd();
      }
      if (FixedMult1 != null && __isset.fixedMult1) {
        field.Name = "fixedMult1";
        field.Type = Thrift.Protocol.TType.Struct;
        field.ID = 5;
        oprot.WriteFieldBegin(field);
        FixedMult1.Write(oprot);
        oprot.WriteFieldEnd();
      }
      if (FixedMult2 != null && __isset.fixedMult2) {
        field.Name = "fixedMult2";
        field.Type = Thrift.Protocol.TType.Struct;
        field.ID = 6;
        oprot.WriteFieldBegin(field);
        FixedMult2.Write(oprot);
        oprot.WriteFieldEnd();
      }
      if (FreeSpinFire != null && __isset.freeSpinFire) {
        field.Name = "freeSpinFire";
        field.Type = Thrift.Protocol.TType.Struct;
        field.ID = 7;
        oprot.WriteFieldBegin(field);
        FreeSpinFire.Write(oprot);
        oprot.WriteFieldEnd();
      }
      if (FreeSpinMatch != null && __isset.freeSpinMatch) {
        field.Name = "freeSpinMatch";
        field.Type = Thrift.Protocol.TType.Struct;
        field.ID = 8;
        oprot.WriteFieldBegin(field);
        FreeSpinMatch.Write(oprot);
        oprot.WriteFieldEnd();
      }
      if (Jackpot != null && __isset.jackpot) {
        field.Name = "jackpot";
        field.Type = Thrift.Protocol.TType.Struct;
        field.ID = 9;
        oprot.WriteFieldBegin(field);
        Jackpot.Write(oprot);
        oprot.WriteFieldEnd();
      }
      // Value-typed fields have no null case, so only the flag decides whether they are written.
      if (__isset.moneyAfterSpin) {
        field.Name = "moneyAfterSpin";
        field.Type = Thrift.Protocol.TType.I64;
        field.ID = 10;
        oprot.WriteFieldBegin(field);
        oprot.WriteI64(MoneyAfterSpin);
        oprot.WriteFieldEnd();
      }
      if (__isset.winLevel) {
        field.Name = "winLevel";
        field.Type = Thrift.Protocol.TType.I32;
        field.ID = 11;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32(WinLevel);
        oprot.WriteFieldEnd();
      }
      // The Stop marker must come before WriteStructEnd. It is what ends the field loop in Read.
      oprot.WriteFieldStop();
      oprot.WriteStructEnd();
    }

    /// <summary>
    /// Prints all eleven fields regardless of the __isset flags. An unset int therefore shows as 0
    /// and cannot be told apart from a real 0 here.
    /// </summary>
    public override string ToString() {
      System.Text.StringBuilder __sb = new System.Text.StringBuilder("SlotMachineE0_SpinAns(");
      __sb.Append("ErrorCode: ");
      __sb.Append(ErrorCode);
      __sb.Append(",GameID: ");
      __sb.Append(GameID);
      __sb.Append(",PaidSpin: ");
      // Nested structures print through their own ToString, while a missing one prints as
      // "<null>".
      __sb.Append(PaidSpin== null ? "<null>" : PaidSpin.ToString());
      __sb.Append(",RandomFire: ");
      __sb.Append(RandomFire== null ? "<null>" : RandomFire.ToString());
      __sb.Append(",FixedMult1: ");
      __sb.Append(FixedMult1== null ? "<null>" : FixedMult1.ToString());
      __sb.Append(",FixedMult2: ");
      __sb.Append(FixedMult2== null ? "<null>" : FixedMult2.ToString());
      __sb.Append(",FreeSpinFire: ");
      __sb.Append(FreeSpinFire== null ? "<null>" : FreeSpinFire.ToString());
      __sb.Append(",FreeSpinMatch: ");
      __sb.Append(FreeSpinMatch== null ? "<null>" : FreeSpinMatch.ToString());
      __sb.Append(",Jackpot: ");
      __sb.Append(Jackpot== null ? "<null>" : Jackpot.ToString());
      __sb.Append(",MoneyAfterSpin: ");
      __sb.Append(MoneyAfterSpin);
      __sb.Append(",WinLevel: ");
      __sb.Append(WinLevel);
      __sb.Append(")");
      return __sb.ToString();
    }

  }

}
