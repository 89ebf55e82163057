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
  /// The symbol matrix of a spin and its line wins.
  /// </summary>
  [Serializable]
  public partial class SlotMachineE0_MatrixLineWin : TBase
  {
    /// <summary>
    /// Holds rows of ints as a list of lists. Rows need not be the same length, because each inner
    /// list carries its own count on the wire.
    /// </summary>
    private List<List<int>> _matrix;
    /// <summary>
    /// Each element is a nested struct that is serialized by SlotMachineE0_LineWin's own Read and
    /// Write.
    /// </summary>
    private List<SlotMachineE0_LineWin> _lineWins;

    public List<List<int>> Matrix
    {
      get
      {
        return _matrix;
      }
      set
      {
        __isset.matrix = true;
        this._matrix = value;
      }
    }

    public List<SlotMachineE0_LineWin> LineWins
    {
      get
      {
        return _lineWins;
      }
      set
      {
        __isset.lineWins = true;
        this._lineWins = value;
      }
    }


    /// <summary>
    /// The two setters set these flags. Write emits a field only when its flag is set and its list
    /// is also non-null.
    /// </summary>
    public Isset __isset;
    [Serializable]
    public struct Isset
    {
      public bool matrix;
      public bool lineWins;
    }

    public SlotMachineE0_MatrixLineWin()
    {
    }

    /// <summary>
    /// Loops over field headers until Stop and skips unknown ids or mismatched types. A field that
    /// is present is rebuilt from scratch, while an absent one keeps whatever the instance already
    /// held.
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
                // The outer header gives the row count and each row has its own I32 header. For a
                // 3 by 5 matrix, this reads an outer count of 3, then three inner lists of 5 ints,
                // 15 values in all. Each ReadListBegin is matched by a ReadListEnd, inner before
                // outer.
                Matrix = new List<List<int>>();
                TList _list1 = iprot.ReadListBegin();
                for (int _i1 = 0; _i1 < _list1.Count; ++_i1)
                {
                  List<int> _elem1;
                  {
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
            if (field.Type == TType.List)
            {
              {
                // Each element is a new instance, read by its own Read before the loop moves to
                // the next element.
                LineWins = new List<SlotMachineE0_LineWin>();
                TList _list3 = iprot.ReadListBegin();
                for (int _i3 = 0; _i3 < _list3.Count; ++_i3)
                {
                  SlotMachineE0_LineWin _elem3;
                  _elem3 = new SlotMachineE0_LineWin();
                  _elem3.Read(iprot);
                  LineWins.Add(_elem3);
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
    /// Writes field 1 and then field 2, each only when it is flagged and non-null, followed by the
    /// stop marker.
    /// </summary>
    public void Write(TProtocol oprot)
    {
      TStruct struc = new TStruct("SlotMachineE0_MatrixLineWin");
      oprot.WriteStructBegin(struc);
      TField field = new TField();
      if (Matrix != null && __isset.matrix)
      {
        field.Name = "Matrix";
        field.Type = TType.List;
        field.ID = 1;
        oprot.WriteFieldBegin(field);
        {
          // The outer header declares element type List and the row count. Each row then writes
          // its own I32 header with that row's length, so ragged rows round-trip unchanged.
          oprot.WriteListBegin(new TList(TType.List, Matrix.Count));
          foreach (List<int> _iter4 in Matrix)
          {
            {
              oprot.WriteListBegin(new TList(TType.I32, _iter4.Count));
              foreach (int _iter5 in _iter4)
              {
                oprot.WriteI32(_iter5);
              }
              oprot.WriteListEnd();
            }
          }
          oprot.WriteListEnd();
        }
        oprot.WriteFieldEnd();
      }
      if (LineWins != null && __isset.lineWins)
      {
        field.Name = "LineWins";
        field.Type = TType.List;
        field.ID = 2;
        oprot.WriteFieldBegin(field);
        {
          // The element type is Struct, and each win writes itself in list order.
          oprot.WriteListBegin(new TList(TType.Struct, LineWins.Count));
          foreach (SlotMachineE0_LineWin _iter6 in LineWins)
          {
            _iter6.Write(oprot);
          }
          oprot.WriteListEnd();
        }
        oprot.WriteFieldEnd();
      }
      oprot.WriteFieldStop();
      oprot.WriteStructEnd();
    }

    /// <summary>
    /// For both lists this shows the result of List.ToString, which is the type name, not the cells
    /// or the wins.
    /// </summary>
    public override string ToString()
    {
      StringBuilder __sb = new StringBuilder("SlotMachineE0_MatrixLineWin(");
      __sb.Append("Matrix: ");
      __sb.Append(Matrix == null ? "<null>" : Matrix.ToString());
      __sb.Append(",LineWins: ");
      __sb.Append(LineWins == null ? "<null>" : LineWins.ToString());
      __sb.Append(")");
      return __sb.ToString();
    }
  }
}
