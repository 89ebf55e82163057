/**
 * Thrift message of the game protocol (sync TBinaryProtocol struct).
 * Field ids are this project's own; the stand-in server uses this class, so both sides agree.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Thrift.Protocol;

namespace EVDALIX.ELTATEC.SlotMachineH0
{
  /// <summary>
  /// Answer to a spin: the paid spin and the free spins it gives (GameID, a SlotMachineH0_GameID).
  /// </summary>
  [Serializable]
  public partial class SlotMachineH0_SpinAns : TBase
  {
    /// <summary>
    /// Thrift field 1 (I32). The meaning of the codes is not defined here.
    /// </summary>
    private int _errorCode;
    /// <summary>
    /// Thrift field 2, sent as a plain I32. No range check against any game list happens in this
    /// class.
    /// </summary>
    private int _gameID;
    /// <summary>
    /// Thrift field 3, the nested paid-spin struct. It stays null until it is set or read.
    /// </summary>
    private SlotMachineH0_PaidSpin _paidSpin;
    /// <summary>
    /// Thrift field 4, a list of nested free-spin structs kept in the order sent.
    /// </summary>
    private List<SlotMachineH0_FreeSpin> _freeSpins;
    /// <summary>
    /// Thrift field 5, a 64-bit balance.
    /// </summary>
    private long _moneyAfterSpin;
    /// <summary>
    /// Thrift field 6 (I32). It reads 0 both when 0 was sent and when the field was absent.
    /// </summary>
    private int _winLevel;

    public int ErrorCode
    {
      get
      {
        return _errorCode;
      }
      set
      {
        // Each setter raises its flag before storing. For the reference fields, Write also checks
        // for null.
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

    public SlotMachineH0_PaidSpin PaidSpin
    {
      get
      {
        return _paidSpin;
      }
      set
      {
        __isset.paidSpin = true;
        this._paidSpin = value;
      }
    }

    public List<SlotMachineH0_FreeSpin> FreeSpins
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
    /// There is one presence flag per field. Write emits only flagged fields, in id order 1 to 6,
    /// with a null check as well for PaidSpin and FreeSpins.
    /// </summary>
    public Isset __isset;
    [Serializable]
    public struct Isset
    {
      public bool errorCode;
      public bool gameID;
      public bool paidSpin;
      public bool freeSpins;
      public bool moneyAfterSpin;
      public bool winLevel;
    }

    public SlotMachineH0_SpinAns()
    {
    }

    /// <summary>
    /// The whole answer is read in one pass. Nested structs and list elements each run their own
    /// Read up to their own Stop marker, so the outer loop resumes exactly at its next field. Read
    /// clears nothing first.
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
              GameID = iprot.ReadI32();
            }
            else
            {
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 3:
            if (field.Type == TType.Struct)
            {
              // A new PaidSpin is made on each occurrence, replacing any earlier one.
              PaidSpin = new SlotMachineH0_PaidSpin();
              PaidSpin.Read(iprot);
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
                // A fresh list is made on each field-4 occurrence, so a repeated field replaces
                // the earlier list instead of appending to it.
                FreeSpins = new List<SlotMachineH0_FreeSpin>();
                TList _list1 = iprot.ReadListBegin();
                // Each element is a complete struct read: a new FreeSpin is created and its Read
                // consumes fields up to its own Stop marker, so the elements have no byte sizes.
                // For example, a header count of 2 yields two FreeSpin objects, each with its own
                // nested MatrixLineWin.
                for (int _i1 = 0; _i1 < _list1.Count; ++_i1)
                {
                  SlotMachineH0_FreeSpin _elem1;
                  _elem1 = new SlotMachineH0_FreeSpin();
                  _elem1.Read(iprot);
                  FreeSpins.Add(_elem1);
                }
                // ReadListEnd must come after the last element to match the WriteListEnd written
                // by Write.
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
              MoneyAfterSpin = iprot.ReadI64();
            }
            else
            {
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 6:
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
            // Unknown ids are skipped whole, including nested structs and lists.
            TProtocolUtil.Skip(iprot, field.Type);
            break;
        }
        iprot.ReadFieldEnd();
      }
      iprot.ReadStructEnd();
    }

    public void Write(TProtocol oprot)
    {
      TStruct struc = new TStruct("SlotMachineH0_SpinAns");
      oprot.WriteStructBegin(struc);
      // One TField is reused, so each block sets name, type and id before writing.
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
      // Both the null check and the flag must pass for field 3 to be written.
      if (PaidSpin != null && __isset.paidSpin)
      {
        field.Name = "PaidSpin";
        field.Type = TType.Struct;
        field.ID = 3;
        oprot.WriteFieldBegin(field);
        PaidSpin.Write(oprot);
        oprot.WriteFieldEnd();
      }
      // Both the null check and the flag must pass for field 4 to be written. An empty list is
      // still sent, with a count of 0.
      if (FreeSpins != null && __isset.freeSpins)
      {
        field.Name = "FreeSpins";
        field.Type = TType.List;
        field.ID = 4;
        oprot.WriteFieldBegin(field);
        {
          // The header records element type Struct and the count, and then each element writes
          // itself. Precondition: no element may be null, because Write is called on each one, and
          // the list must not change during the foreach.
          oprot.WriteListBegin(new TList(TType.Struct, FreeSpins.Count));
          foreach (SlotMachineH0_FreeSpin _iter2 in FreeSpins)
          {
            _iter2.Write(oprot);
          }
          oprot.WriteListEnd();
        }
        oprot.WriteFieldEnd();
      }
      // The balance is sent only when flagged, so an unset MoneyAfterSpin reads back as 0.
      if (__isset.moneyAfterSpin)
      {
        field.Name = "MoneyAfterSpin";
        field.Type = TType.I64;
        field.ID = 5;
        oprot.WriteFieldBegin(field);
        oprot.WriteI64(MoneyAfterSpin);
        oprot.WriteFieldEnd();
      }
      if (__isset.winLevel)
      {
        field.Name = "WinLevel";
        field.Type = TType.I32;
        field.ID = 6;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32(WinLevel);
        oprot.WriteFieldEnd();
      }
      // The Stop marker ends the reader's field loop for this struct.
      oprot.WriteFieldStop();
      oprot.WriteStructEnd();
    }

    public override string ToString()
    {
      StringBuilder __sb = new StringBuilder("SlotMachineH0_SpinAns(");
      __sb.Append("ErrorCode: ");
      // The scalar values are printed whether or not they were set, so 0 may mean absent.
      __sb.Append(ErrorCode);
      __sb.Append(",GameID: ");
      __sb.Append(GameID);
      __sb.Append(",PaidSpin: ");
      __sb.Append(PaidSpin == null ? "<null>" : PaidSpin.ToString());
      __sb.Append(",FreeSpins: ");
      // A null PaidSpin or FreeSpins prints as <null> instead of throwing.
      __sb.Append(FreeSpins == null ? "<null>" : FreeSpins.ToString());
      __sb.Append(",MoneyAfterSpin: ");
      __sb.Append(MoneyAfterSpin);
      __sb.Append(",WinLevel: ");
      __sb.Append(WinLevel);
      __sb.Append(")");
      return __sb.ToString();
    }
  }
}
