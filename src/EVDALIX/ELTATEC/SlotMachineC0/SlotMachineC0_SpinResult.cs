/**
 * Thrift message of the game protocol (sync TBinaryProtocol struct).
 * Field ids are this project's own; the stand-in server uses this class, so both sides agree.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Thrift.Protocol;

namespace EVDALIX.ELTATEC.SlotMachineC0
{
  /// <summary>
  /// A paid spin with the free spins it won.
  /// </summary>
  [Serializable]
  public partial class SlotMachineC0_SpinResult : TBase
  {
    /// <summary>
    /// Every setter raises the matching __isset flag, and Write sends a field only when that flag
    /// is set. Assigning a default such as 0 or false therefore still marks the field as present on
    /// the wire, while a field never assigned stays out of the message.
    /// </summary>
    private SlotMachineC0_Spin _spin;
    /// <summary>
    /// The setters store the caller's list reference unchanged, so edits made to that list after
    /// assignment are what the next Write sends.
    /// </summary>
    private List<SlotMachineC0_Spin> _freeSpins;
    private int _totalFreeSpins;
    private List<int> _symbolsToCollect;
    private long _moneyBeforeSpin;
    private long _moneyAfterSpin;
    private long _totalBet;
    private int _winType;
    private bool _isLogDone;

    /// <summary>
    /// Setting Spin to null still raises __isset.spin, but Write also requires a non-null value, so
    /// a null Spin is left out rather than sent as an empty struct.
    /// </summary>
    public SlotMachineC0_Spin Spin
    {
      get
      {
        return _spin;
      }
      set
      {
        __isset.spin = true;
        this._spin = value;
      }
    }

    public List<SlotMachineC0_Spin> FreeSpins
    {
      get
      {
        return _freeSpins;
      }
      set
      {
        __isset.freeSpins = true;
        this._freeSpins = value;
      }
    }

    public int TotalFreeSpins
    {
      get
      {
        return _totalFreeSpins;
      }
      set
      {
        __isset.totalFreeSpins = true;
        this._totalFreeSpins = value;
      }
    }

    public List<int> SymbolsToCollect
    {
      get
      {
        return _symbolsToCollect;
      }
      set
      {
        __isset.symbolsToCollect = true;
        this._symbolsToCollect = value;
      }
    }

    public long MoneyBeforeSpin
    {
      get
      {
        return _moneyBeforeSpin;
      }
      set
      {
        __isset.moneyBeforeSpin = true;
        this._moneyBeforeSpin = value;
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

    public long TotalBet
    {
      get
      {
        return _totalBet;
      }
      set
      {
        __isset.totalBet = true;
        this._totalBet = value;
      }
    }

    public int WinType
    {
      get
      {
        return _winType;
      }
      set
      {
        __isset.winType = true;
        this._winType = value;
      }
    }

    public bool IsLogDone
    {
      get
      {
        return _isLogDone;
      }
      set
      {
        __isset.isLogDone = true;
        this._isLogDone = value;
      }
    }


    /// <summary>
    /// Read raises a flag only for fields it actually finds, so after reading, a false flag means
    /// the sender left that field out. The flags are public, and clearing one drops the field from
    /// the next Write even though its value stays in the object.
    /// </summary>
    public Isset __isset;
    [Serializable]
    public struct Isset
    {
      public bool spin;
      public bool freeSpins;
      public bool totalFreeSpins;
      public bool symbolsToCollect;
      public bool moneyBeforeSpin;
      public bool moneyAfterSpin;
      public bool totalBet;
      public bool winType;
      public bool isLogDone;
    }

    public SlotMachineC0_SpinResult()
    {
    }

    /// <summary>
    /// Fills this instance from the next struct on iprot until the Stop marker. A case accepts a
    /// field only when both its id and its wire type match. Any other field is consumed by
    /// TProtocolUtil.Skip, so an unknown id or a mismatched type does not derail the stream. Fields
    /// absent from the input keep their current values and flags, so reading into a used instance
    /// mixes old and new data.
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
            if (field.Type == TType.Struct)
            {
              // A new SlotMachineC0_Spin is created and assigned before its own Read runs, so a
              // repeated field 1 replaces the earlier object instead of merging into it.
              Spin = new SlotMachineC0_Spin();
              Spin.Read(iprot);
            }
            else
            {
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 2:
            if (field.Type == TType.List)
            {
              {
                // The list is replaced, not appended to. Exactly Count items from the list header
                // are read, each as a nested struct. For example, a header with count 3 yields
                // three new SlotMachineC0_Spin objects in wire order.
                FreeSpins = new List<SlotMachineC0_Spin>();
                TList _list1 = iprot.ReadListBegin();
                for (int _i1 = 0; _i1 < _list1.Count; ++_i1)
                {
                  SlotMachineC0_Spin _elem1;
                  _elem1 = new SlotMachineC0_Spin();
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
          case 3:
            if (field.Type == TType.I32)
            {
              TotalFreeSpins = iprot.ReadI32();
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
                // Elements are read as I32 in header order. A count of 0 gives an empty list with
                // __isset.symbolsToCollect true, which differs from the field being absent, where
                // the list stays null and the flag stays false.
                SymbolsToCollect = new List<int>();
                TList _list2 = iprot.ReadListBegin();
                for (int _i2 = 0; _i2 < _list2.Count; ++_i2)
                {
                  int _elem2;
                  _elem2 = iprot.ReadI32();
                  SymbolsToCollect.Add(_elem2);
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
            if (field.Type == TType.I64)
            {
              MoneyBeforeSpin = iprot.ReadI64();
            }
            else
            {
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 6:
            if (field.Type == TType.I64)
            {
              MoneyAfterSpin = iprot.ReadI64();
            }
            else
            {
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 7:
            if (field.Type == TType.I64)
            {
              TotalBet = iprot.ReadI64();
            }
            else
            {
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 8:
            if (field.Type == TType.I32)
            {
              WinType = iprot.ReadI32();
            }
            else
            {
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 9:
            if (field.Type == TType.Bool)
            {
              IsLogDone = iprot.ReadBool();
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
        // ReadFieldEnd runs after every field, whether accepted or skipped, so the field framing
        // stays balanced before the next ReadFieldBegin.
        iprot.ReadFieldEnd();
      }
      iprot.ReadStructEnd();
    }

    /// <summary>
    /// Writes fields in ascending id order. Each field is written only when its __isset flag is set
    /// and, for reference fields, its value is non-null. WriteFieldStop then closes the struct so
    /// the reader's loop ends. Read dispatches on id, so it does not depend on this order.
    /// </summary>
    public void Write(TProtocol oprot)
    {
      TStruct struc = new TStruct("SlotMachineC0_SpinResult");
      oprot.WriteStructBegin(struc);
      // One TField is reused, and each block sets Name, Type and ID before WriteFieldBegin. The
      // binary protocol puts only type and id on the wire, so ID and Type here must match the
      // cases in Read or the reader will skip the field.
      TField field = new TField();
      if (Spin != null && __isset.spin)
      {
        field.Name = "Spin";
        field.Type = TType.Struct;
        field.ID = 1;
        oprot.WriteFieldBegin(field);
        Spin.Write(oprot);
        oprot.WriteFieldEnd();
      }
      if (FreeSpins != null && __isset.freeSpins)
      {
        field.Name = "FreeSpins";
        field.Type = TType.List;
        field.ID = 2;
        oprot.WriteFieldBegin(field);
        {
          // The header carries element type Struct and the count, and each element then writes
          // itself, so every item in FreeSpins must be non-null. For example, two spins produce a
          // header of Struct/2 followed by two nested structs.
          oprot.WriteListBegin(new TList(TType.Struct, FreeSpins.Count));
          foreach (SlotMachineC0_Spin _iter3 in FreeSpins)
          {
            _iter3.Write(oprot);
          }
          oprot.WriteListEnd();
        }
        oprot.WriteFieldEnd();
      }
      // Value fields have no null test, so the flag alone decides. A TotalFreeSpins of 0 is still
      // written when its setter has run.
      if (__isset.totalFreeSpins)
      {
        field.Name = "TotalFreeSpins";
        field.Type = TType.I32;
        field.ID = 3;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32(TotalFreeSpins);
        oprot.WriteFieldEnd();
      }
      if (SymbolsToCollect != null && __isset.symbolsToCollect)
      {
        field.Name = "SymbolsToCollect";
        field.Type = TType.List;
        field.ID = 4;
        oprot.WriteFieldBegin(field);
        {
          // The header count comes from SymbolsToCollect.Count at this moment, so the list must
          // not change while it is being written.
          oprot.WriteListBegin(new TList(TType.I32, SymbolsToCollect.Count));
          foreach (int _iter4 in SymbolsToCollect)
          {
            oprot.WriteI32(_iter4);
          }
          oprot.WriteListEnd();
        }
        oprot.WriteFieldEnd();
      }
      if (__isset.moneyBeforeSpin)
      {
        field.Name = "MoneyBeforeSpin";
        field.Type = TType.I64;
        field.ID = 5;
        oprot.WriteFieldBegin(field);
        oprot.WriteI64(MoneyBeforeSpin);
        oprot.WriteFieldEnd();
      }
      if (__isset.moneyAfterSpin)
      {
        field.Name = "MoneyAfterSpin";
        field.Type = TType.I64;
        field.ID = 6;
        oprot.WriteFieldBegin(field);
        oprot.WriteI64(MoneyAfterSpin);
        oprot.WriteFieldEnd();
      }
      if (__isset.totalBet)
      {
        field.Name = "TotalBet";
        field.Type = TType.I64;
        field.ID = 7;
        oprot.WriteFieldBegin(field);
        oprot.WriteI64(TotalBet);
        oprot.WriteFieldEnd();
      }
      if (__isset.winType)
      {
        field.Name = "WinType";
        field.Type = TType.I32;
        field.ID = 8;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32(WinType);
        oprot.WriteFieldEnd();
      }
      if (__isset.isLogDone)
      {
        field.Name = "IsLogDone";
        field.Type = TType.Bool;
        field.ID = 9;
        oprot.WriteFieldBegin(field);
        oprot.WriteBool(IsLogDone);
        oprot.WriteFieldEnd();
      }
      // The Stop marker is what ends Read's loop on the other side. Without it, the reader would
      // go on taking the following bytes as fields of this struct.
      oprot.WriteFieldStop();
      oprot.WriteStructEnd();
    }

    /// <summary>
    /// Prints every field whatever its flag, so an unset value field shows its default (0 or false)
    /// and looks the same as a zero that was sent. Null references print as &lt;null&gt;.
    /// </summary>
    public override string ToString()
    {
      StringBuilder __sb = new StringBuilder("SlotMachineC0_SpinResult(");
      __sb.Append("Spin: ");
      __sb.Append(Spin == null ? "<null>" : Spin.ToString());
      __sb.Append(",FreeSpins: ");
      __sb.Append(FreeSpins == null ? "<null>" : FreeSpins.ToString());
      __sb.Append(",TotalFreeSpins: ");
      __sb.Append(TotalFreeSpins);
      __sb.Append(",SymbolsToCollect: ");
      __sb.Append(SymbolsToCollect == null ? "<null>" : SymbolsToCollect.ToString());
      __sb.Append(",MoneyBeforeSpin: ");
      __sb.Append(MoneyBeforeSpin);
      __sb.Append(",MoneyAfterSpin: ");
      __sb.Append(MoneyAfterSpin);
      __sb.Append(",TotalBet: ");
      __sb.Append(TotalBet);
      __sb.Append(",WinType: ");
      __sb.Append(WinType);
      __sb.Append(",IsLogDone: ");
      __sb.Append(IsLogDone);
      __sb.Append(")");
      return __sb.ToString();
    }
  }
}
