/**
 * Thrift message of the game protocol (sync TBinaryProtocol struct).
 * Field ids are this project's own; the stand-in server uses this class, so both sides agree.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Thrift.Protocol;

namespace EVDALIX.ELTATEC.SlotMachineE0
{
  /// <summary>
  /// Answer to the reset request.
  /// </summary>
  [Serializable]
  public partial class SlotMachineE0_ResetAns : TBase
  {
    /// <summary>
    /// Each backing field starts at its type default, 0 or null. Write sends a field only while its
    /// matching __isset flag is true, and assigning through the property below is what raises that
    /// flag.
    /// </summary>
    private int _errorCode;
    private long _money;
    private int _betMoneyPerLine;
    private int _betLineCount;
    private int _maxBetLineCount;
    /// <summary>
    /// The setter stores the caller's list reference as is, so any change to that list made before
    /// Write runs is what gets sent.
    /// </summary>
    private List<int> _betMoneyTable;
    private long _nofJackpotWinners;
    private int _jackpotMoneyMinBet;

    public int ErrorCode
    {
      get
      {
        return _errorCode;
      }
      set
      {
        // The flag is raised on every assignment, including a default value, so ErrorCode = 0
        // still makes Write emit field 1 carrying 0.
        __isset.errorCode = true;
        this._errorCode = value;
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

    /// <summary>
    /// The getter returns the stored instance, not a copy. Adding items through it changes the
    /// table, and the flag needs no further change because it was raised on assignment.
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

    public long NofJackpotWinners
    {
      get
      {
        return _nofJackpotWinners;
      }
      set
      {
        __isset.nofJackpotWinners = true;
        this._nofJackpotWinners = value;
      }
    }

    public int JackpotMoneyMinBet
    {
      get
      {
        return _jackpotMoneyMinBet;
      }
      set
      {
        __isset.jackpotMoneyMinBet = true;
        this._jackpotMoneyMinBet = value;
      }
    }


    /// <summary>
    /// The flags are public and mutable. Clearing one, for example __isset.money = false, drops
    /// that field from the next Write while its value stays readable through the property.
    /// </summary>
    public Isset __isset;
    [Serializable]
    public struct Isset
    {
      public bool errorCode;
      public bool money;
      public bool betMoneyPerLine;
      public bool betLineCount;
      public bool maxBetLineCount;
      public bool betMoneyTable;
      public bool nofJackpotWinners;
      public bool jackpotMoneyMinBet;
    }

    /// <summary>
    /// With no assignments every flag is false, so Write on a new instance emits only the stop
    /// marker and ToString shows 0 and &lt;null&gt;.
    /// </summary>
    public SlotMachineE0_ResetAns()
    {
    }

    /// <summary>
    /// Fields may arrive in any order. Each known id is accepted only with its expected wire type
    /// and stored through its property so its flag is raised. Fields absent from the stream keep
    /// whatever value and flag the instance already had.
    /// </summary>
    public void Read(TProtocol iprot)
    {
      TField field;
      iprot.ReadStructBegin();
      // The only exit from this loop is the Stop marker.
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
            // On a type mismatch, for instance id 1 arriving as I64, Skip consumes the whole value
            // so the next ReadFieldBegin starts at the right byte, and ErrorCode is left
            // unchanged.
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
            // Money is accepted only as I64; an I32 sent with id 2 is skipped, not widened.
            if (field.Type == TType.I64)
            {
              Money = iprot.ReadI64();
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
                // A new list replaces any earlier one, so a repeated id 6 keeps only its last
                // copy. A list header with count 0 still leaves an empty, non-null list with the
                // flag raised.
                BetMoneyTable = new List<int>();
                TList _list1 = iprot.ReadListBegin();
                // The header's count fixes how many I32 reads follow. A header of count 3 reads
                // three ints, for example 10, 20 and 50, appended in wire order.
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
            if (field.Type == TType.I64)
            {
              NofJackpotWinners = iprot.ReadI64();
            }
            else
            {
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 8:
            if (field.Type == TType.I32)
            {
              JackpotMoneyMinBet = iprot.ReadI32();
            }
            else
            {
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          default:
            // Ids outside 1 to 8 are skipped whole, so a message carrying extra fields still
            // decodes.
            TProtocolUtil.Skip(iprot, field.Type);
            break;
        }
        // This is called after every field, skipped or not, to close it before the next header is
        // read.
        iprot.ReadFieldEnd();
      }
      iprot.ReadStructEnd();
    }

    /// <summary>
    /// Flagged fields are emitted in ascending id order 1 to 8, followed by the stop marker. With
    /// the binary protocol only each field's type and id go on the wire, not the names set below.
    /// </summary>
    public void Write(TProtocol oprot)
    {
      TStruct struc = new TStruct("SlotMachineE0_ResetAns");
      oprot.WriteStructBegin(struc);
      // A single TField is reused, so every block sets Name, Type and ID afresh before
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
      if (__isset.money)
      {
        field.Name = "Money";
        field.Type = TType.I64;
        field.ID = 2;
        oprot.WriteFieldBegin(field);
        oprot.WriteI64(Money);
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
      // Because of the null check, BetMoneyTable = null raises the flag yet field 6 is omitted. An
      // empty list is written as a header with count 0.
      if (BetMoneyTable != null && __isset.betMoneyTable)
      {
        field.Name = "BetMoneyTable";
        field.Type = TType.List;
        field.ID = 6;
        oprot.WriteFieldBegin(field);
        {
          // The count is written before the elements, so exactly that many WriteI32 calls must
          // follow.
          oprot.WriteListBegin(new TList(TType.I32, BetMoneyTable.Count));
          foreach (int _iter2 in BetMoneyTable)
          {
            oprot.WriteI32(_iter2);
          }
          oprot.WriteListEnd();
        }
        oprot.WriteFieldEnd();
      }
      if (__isset.nofJackpotWinners)
      {
        field.Name = "NofJackpotWinners";
        field.Type = TType.I64;
        field.ID = 7;
        oprot.WriteFieldBegin(field);
        oprot.WriteI64(NofJackpotWinners);
        oprot.WriteFieldEnd();
      }
      if (__isset.jackpotMoneyMinBet)
      {
        field.Name = "JackpotMoneyMinBet";
        field.Type = TType.I32;
        field.ID = 8;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32(JackpotMoneyMinBet);
        oprot.WriteFieldEnd();
      }
      // The stop marker is what ends the reader's loop; without it the reader would treat the
      // following bytes as further fields.
      oprot.WriteFieldStop();
      oprot.WriteStructEnd();
    }

    /// <summary>
    /// Every field is printed whether flagged or not, so unset ones show 0. Lists go through
    /// List.ToString, which gives the type name rather than the elements.
    /// </summary>
    public override string ToString()
    {
      StringBuilder __sb = new StringBuilder("SlotMachineE0_ResetAns(");
      __sb.Append("ErrorCode: ");
      __sb.Append(ErrorCode);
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
      __sb.Append(",NofJackpotWinners: ");
      __sb.Append(NofJackpotWinners);
      __sb.Append(",JackpotMoneyMinBet: ");
      __sb.Append(JackpotMoneyMinBet);
      __sb.Append(")");
      return __sb.ToString();
    }
  }
}
