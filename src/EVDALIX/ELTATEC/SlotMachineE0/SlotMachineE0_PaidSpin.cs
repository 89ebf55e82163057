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
  /// The paid spin, with the respin it may give.
  /// </summary>
  [Serializable]
  public partial class SlotMachineE0_PaidSpin : TBase
  {
    /// <summary>
    /// Field 1 is a nested matrix-and-wins struct, field 2 an int and field 3 an int list.
    /// </summary>
    private SlotMachineE0_MatrixLineWin _matrixLineWin;
    private int _respinIndex;
    private List<int> _respinColumn;

    public SlotMachineE0_MatrixLineWin MatrixLineWin
    {
      get
      {
        return _matrixLineWin;
      }
      set
      {
        __isset.matrixLineWin = true;
        this._matrixLineWin = value;
      }
    }

    /// <summary>
    /// Any assignment sets the flag, so Write sends field 2 even when the value is 0. If it is
    /// never assigned, the reader keeps 0 without being able to tell the difference.
    /// </summary>
    public int RespinIndex
    {
      get
      {
        return _respinIndex;
      }
      set
      {
        __isset.respinIndex = true;
        this._respinIndex = value;
      }
    }

    public List<int> RespinColumn
    {
      get
      {
        return _respinColumn;
      }
      set
      {
        __isset.respinColumn = true;
        this._respinColumn = value;
      }
    }


    /// <summary>
    /// Set by the setters and never cleared here. Write checks these flags, plus non-null for the
    /// two reference fields.
    /// </summary>
    public Isset __isset;
    [Serializable]
    public struct Isset
    {
      public bool matrixLineWin;
      public bool respinIndex;
      public bool respinColumn;
    }

    public SlotMachineE0_PaidSpin()
    {
    }

    /// <summary>
    /// Reads until Stop and skips unknown ids or mismatched types so the next header lines up. A
    /// repeated field ends with its last value, and absent fields keep their prior state.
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
              // A fresh instance replaces any earlier one, and its Read consumes the whole nested
              // struct.
              MatrixLineWin = new SlotMachineE0_MatrixLineWin();
              MatrixLineWin.Read(iprot);
            }
            else
            {
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 2:
            if (field.Type == TType.I32)
            {
              RespinIndex = iprot.ReadI32();
            }
            else
            {
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 3:
            if (field.Type == TType.List)
            {
              {
                // Reads exactly the count given in the list header, for example 3 ints for a count
                // of 3, into a new list.
                RespinColumn = new List<int>();
                TList _list1 = iprot.ReadListBegin();
                for (int _i1 = 0; _i1 < _list1.Count; ++_i1)
                {
                  int _elem1;
                  _elem1 = iprot.ReadI32();
                  RespinColumn.Add(_elem1);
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
            TProtocolUtil.Skip(iprot, field.Type);
            break;
        }
        iprot.ReadFieldEnd();
      }
      iprot.ReadStructEnd();
    }

    /// <summary>
    /// Writes flagged fields in id order 1, 2, 3, then the stop marker.
    /// </summary>
    public void Write(TProtocol oprot)
    {
      TStruct struc = new TStruct("SlotMachineE0_PaidSpin");
      oprot.WriteStructBegin(struc);
      TField field = new TField();
      if (MatrixLineWin != null && __isset.matrixLineWin)
      {
        field.Name = "MatrixLineWin";
        field.Type = TType.Struct;
        field.ID = 1;
        oprot.WriteFieldBegin(field);
        MatrixLineWin.Write(oprot);
        oprot.WriteFieldEnd();
      }
      // Unlike the two reference fields, RespinIndex needs only its flag, because an int cannot be
      // null.
      if (__isset.respinIndex)
      {
        field.Name = "RespinIndex";
        field.Type = TType.I32;
        field.ID = 2;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32(RespinIndex);
        oprot.WriteFieldEnd();
      }
      if (RespinColumn != null && __isset.respinColumn)
      {
        field.Name = "RespinColumn";
        field.Type = TType.List;
        field.ID = 3;
        oprot.WriteFieldBegin(field);
        {
          // The header records element type I32 and the current count, so the list must not change
          // while it is being written.
          oprot.WriteListBegin(new TList(TType.I32, RespinColumn.Count));
          foreach (int _iter2 in RespinColumn)
          {
            oprot.WriteI32(_iter2);
          }
          oprot.WriteListEnd();
        }
        oprot.WriteFieldEnd();
      }
      oprot.WriteFieldStop();
      oprot.WriteStructEnd();
    }

    /// <summary>
    /// Prints all three fields whatever their flags. RespinColumn shows the List.ToString type name
    /// rather than its values.
    /// </summary>
    public override string ToString()
    {
      StringBuilder __sb = new StringBuilder("SlotMachineE0_PaidSpin(");
      __sb.Append("MatrixLineWin: ");
      __sb.Append(MatrixLineWin == null ? "<null>" : MatrixLineWin.ToString());
      __sb.Append(",RespinIndex: ");
      __sb.Append(RespinIndex);
      __sb.Append(",RespinColumn: ");
      __sb.Append(RespinColumn == null ? "<null>" : RespinColumn.ToString());
      __sb.Append(")");
      return __sb.ToString();
    }
  }
}
