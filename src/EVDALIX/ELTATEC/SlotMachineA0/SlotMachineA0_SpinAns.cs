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
  /// Answer to a spin: the reel table and stops, and the balance before and after.
  /// </summary>
  [Serializable]
  public partial class SlotMachineA0_SpinAns : TBase
  {
    /// <summary>
    /// Fields must be set through properties so the matching __isset flag is raised. Direct writes
    /// to these fields would not be sent.
    /// </summary>
    private int _errorCode;
    private int _state;
    private long _moneyBeforeSpin;
    private long _moneyAfterSpin;
    private int _reelTableIndex;
    private List<int> _reelIndices;
    private int _freeSpinCount;
    private long _freeSpinAccMoney;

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
    /// Both balances are 64-bit and travel as I64. The setter flags the field even when the value
    /// is 0.
    /// </summary>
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
    /// The list is kept by reference. Assigning null still raises the flag, but Write then skips
    /// field 6.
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
    /// Each property setter sets its flag, including when Read assigns through those setters; only
    /// Write checks it.
    /// </summary>
    public Isset __isset;
    [Serializable]
    public struct Isset
    {
      public bool errorCode;
      public bool state;
      public bool moneyBeforeSpin;
      public bool moneyAfterSpin;
      public bool reelTableIndex;
      public bool reelIndices;
      public bool freeSpinCount;
      public bool freeSpinAccMoney;
    }

    /// <summary>
    /// No flags are set, so an untouched instance serializes to just the stop marker.
    /// </summary>
    public SlotMachineA0_SpinAns()
    {
    }

    /// <summary>
    /// Reads fields until Stop, in any order. Values already present are not reset, so a field
    /// absent from the stream keeps its previous value.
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
        // Selection is by id alone. A known id with an unexpected type falls to Skip and leaves
        // the property and its flag as they were.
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
            // Ids 3 and 4 must be I64; an I32 under either id is skipped rather than converted.
            if (field.Type == TType.I64)
            {
              MoneyBeforeSpin = iprot.ReadI64();
            }
            else
            {
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 4:
            if (field.Type == TType.I64)
            {
              MoneyAfterSpin = iprot.ReadI64();
            }
            else
            {
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 5:
            if (field.Type == TType.I32)
            {
              ReelTableIndex = iprot.ReadI32();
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
                // Replaces any earlier list, and the header count sets how many I32 values are
                // read. For example, a count of 5 yields five entries.
                ReelIndices = new List<int>();
                TList _list1 = iprot.ReadListBegin();
                for (int _i1 = 0; _i1 < _list1.Count; ++_i1)
                {
                  int _elem1;
                  _elem1 = iprot.ReadI32();
                  ReelIndices.Add(_elem1);
                }
                // Closing the list before ReadFieldEnd keeps the reader aligned for the next
                // field.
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
          // Unknown ids are skipped by their declared type, so a sender that includes extra fields
          // does not break this read.
          default:
            TProtocolUtil.Skip(iprot, field.Type);
            break;
        }
        iprot.ReadFieldEnd();
      }
      iprot.ReadStructEnd();
    }

    /// <summary>
    /// Writes fields 1 to 8 in ascending id order, each only when flagged. ReelIndices is written
    /// only when it is also non-null.
    /// </summary>
    public void Write(TProtocol oprot)
    {
      TStruct struc = new TStruct("SlotMachineA0_SpinAns");
      oprot.WriteStructBegin(struc);
      // This TField is refilled with name, type and id for every field written.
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
      if (__isset.moneyBeforeSpin)
      {
        field.Name = "MoneyBeforeSpin";
        field.Type = TType.I64;
        field.ID = 3;
        oprot.WriteFieldBegin(field);
        oprot.WriteI64(MoneyBeforeSpin);
        oprot.WriteFieldEnd();
      }
      if (__isset.moneyAfterSpin)
      {
        field.Name = "MoneyAfterSpin";
        field.Type = TType.I64;
        field.ID = 4;
        oprot.WriteFieldBegin(field);
        oprot.WriteI64(MoneyAfterSpin);
        oprot.WriteFieldEnd();
      }
      if (__isset.reelTableIndex)
      {
        field.Name = "ReelTableIndex";
        field.Type = TType.I32;
        field.ID = 5;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32(ReelTableIndex);
        oprot.WriteFieldEnd();
      }
      // A list that is flagged but null is omitted rather than sent empty.
      if (ReelIndices != null && __isset.reelIndices)
      {
        field.Name = "ReelIndices";
        field.Type = TType.List;
        field.ID = 6;
        oprot.WriteFieldBegin(field);
        {
          // The header gives type I32 and the current count, and the values follow in list order.
          oprot.WriteListBegin(new TList(TType.I32, ReelIndices.Count));
          foreach (int _iter2 in ReelIndices)
          {
            oprot.WriteI32(_iter2);
          }
          oprot.WriteListEnd();
        }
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
      // The stop marker is what ends the reader's loop on the other side.
      oprot.WriteFieldStop();
      oprot.WriteStructEnd();
    }

    /// <summary>
    /// All properties are printed regardless of their flags, so unset values appear as 0.
    /// </summary>
    public override string ToString()
    {
      StringBuilder __sb = new StringBuilder("SlotMachineA0_SpinAns(");
      __sb.Append("ErrorCode: ");
      __sb.Append(ErrorCode);
      __sb.Append(",State: ");
      __sb.Append(State);
      __sb.Append(",MoneyBeforeSpin: ");
      __sb.Append(MoneyBeforeSpin);
      __sb.Append(",MoneyAfterSpin: ");
      __sb.Append(MoneyAfterSpin);
      __sb.Append(",ReelTableIndex: ");
      __sb.Append(ReelTableIndex);
      __sb.Append(",ReelIndices: ");
      // List.ToString returns the type name, so the index values themselves are not printed.
      __sb.Append(ReelIndices == null ? "<null>" : ReelIndices.ToString());
      __sb.Append(",FreeSpinCount: ");
      __sb.Append(FreeSpinCount);
      __sb.Append(",FreeSpinAccMoney: ");
      __sb.Append(FreeSpinAccMoney);
      __sb.Append(")");
      return __sb.ToString();
    }
  }
}
