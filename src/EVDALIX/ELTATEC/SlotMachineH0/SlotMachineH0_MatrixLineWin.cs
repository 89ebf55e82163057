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
  /// The symbol matrix of a spin and its line win.
  /// </summary>
  [Serializable]
  public partial class SlotMachineH0_MatrixLineWin : TBase
  {
    /// <summary>
    /// Thrift field 1, a list of lists of 32-bit ints. Inner lists may differ in length, because
    /// each one carries its own count.
    /// </summary>
    private List<List<int>> _matrix;
    /// <summary>
    /// Thrift field 2, the nested line-win struct. It stays null until it is set or read.
    /// </summary>
    private SlotMachineH0_LineWin _lineWin;

    public List<List<int>> Matrix
    {
      get
      {
        return _matrix;
      }
      set
      {
        // The flag is raised even for null. Write also checks for null, so a null Matrix is never
        // sent.
        __isset.matrix = true;
        this._matrix = value;
      }
    }

    public SlotMachineH0_LineWin LineWin
    {
      get
      {
        return _lineWin;
      }
      set
      {
        __isset.lineWin = true;
        this._lineWin = value;
      }
    }


    /// <summary>
    /// The presence flags gate Write for both reference fields, together with a null check.
    /// </summary>
    public Isset __isset;
    [Serializable]
    public struct Isset
    {
      public bool matrix;
      public bool lineWin;
    }

    public SlotMachineH0_MatrixLineWin()
    {
    }

    /// <summary>
    /// Read does not clear earlier values. An instance reused across messages keeps any field the
    /// new message omits.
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
            if (field.Type == TType.List)
            {
              {
                // Each field-1 occurrence builds a new outer list, replacing any earlier Matrix
                // instead of merging with it.
                Matrix = new List<List<int>>();
                TList _list1 = iprot.ReadListBegin();
                // The outer header gives the number of inner lists. Each inner list is read
                // completely (header, values, end) before the next one starts. For example, a
                // header count of 3 followed by three inner lists of 5 yields a 3-by-5 Matrix.
                for (int _i1 = 0; _i1 < _list1.Count; ++_i1)
                {
                  List<int> _elem1;
                  {
                    // Every inner list is a new object, so no row shares storage with another.
                    _elem1 = new List<int>();
                    TList _list2 = iprot.ReadListBegin();
                    for (int _i2 = 0; _i2 < _list2.Count; ++_i2)
                    {
                      int _elem2;
                      _elem2 = iprot.ReadI32();
                      _elem1.Add(_elem2);
                    }
                    iprot.ReadListEnd();
                  }
                  Matrix.Add(_elem1);
                }
                iprot.ReadListEnd();
              }
            }
            else
            {
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 2:
            if (field.Type == TType.Struct)
            {
              // The nested LineWin reads up to its own Stop marker, leaving the stream at this
              // struct's next field.
              LineWin = new SlotMachineH0_LineWin();
              LineWin.Read(iprot);
            }
            else
            {
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          default:
            // Unknown ids are skipped whole, including any nested lists or structs they hold.
            TProtocolUtil.Skip(iprot, field.Type);
            break;
        }
        iprot.ReadFieldEnd();
      }
      iprot.ReadStructEnd();
    }

    public void Write(TProtocol oprot)
    {
      TStruct struc = new TStruct("SlotMachineH0_MatrixLineWin");
      oprot.WriteStructBegin(struc);
      TField field = new TField();
      // Field 1 is sent only when Matrix is non-null and flagged.
      if (Matrix != null && __isset.matrix)
      {
        field.Name = "Matrix";
        field.Type = TType.List;
        field.ID = 1;
        oprot.WriteFieldBegin(field);
        {
          // The outer header records element type List and the outer count. Each inner list then
          // writes its own I32 header, which matches the two-level loop in Read.
          oprot.WriteListBegin(new TList(TType.List, Matrix.Count));
          foreach (List<int> _iter3 in Matrix)
          {
            {
              // Precondition: no inner list may be null, because its Count is read here. The lists
              // must also not change while being enumerated.
              oprot.WriteListBegin(new TList(TType.I32, _iter3.Count));
              foreach (int _iter4 in _iter3)
              {
                oprot.WriteI32(_iter4);
              }
              oprot.WriteListEnd();
            }
          }
          oprot.WriteListEnd();
        }
        oprot.WriteFieldEnd();
      }
      if (LineWin != null && __isset.lineWin)
      {
        field.Name = "LineWin";
        field.Type = TType.Struct;
        field.ID = 2;
        oprot.WriteFieldBegin(field);
        // The nested Write emits its own fields and Stop marker.
        LineWin.Write(oprot);
        oprot.WriteFieldEnd();
      }
      oprot.WriteFieldStop();
      oprot.WriteStructEnd();
    }

    public override string ToString()
    {
      StringBuilder __sb = new StringBuilder("SlotMachineH0_MatrixLineWin(");
      __sb.Append("Matrix: ");
      // A null Matrix or LineWin prints as <null> instead of throwing.
      __sb.Append(Matrix == null ? "<null>" : Matrix.ToString());
      __sb.Append(",LineWin: ");
      __sb.Append(LineWin == null ? "<null>" : LineWin.ToString());
      __sb.Append(")");
      return __sb.ToString();
    }
  }
}
