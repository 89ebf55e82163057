/*
 * Defines three nested Thrift message types: a free spin holds a list of matrix-and-line-win
 * records, each record holds a grid of ints, a list of line win entries and a total, and each line
 * win entry pairs a pay line number with an amount. Each type raises an __isset flag in every
 * setter. Its Write emits only flagged fields, and for lists only non-null ones. Read picks fields
 * by numeric ID and rebuilds each list element by element, calling the element type's own Read.
 * Reading and writing a SlotMachineF0_FreeSpin therefore descend through
 * SlotMachineF0_MatrixLineWins into SlotMachineF0_LineWin.
 */
namespace EVDALIX.ELTATEC.SlotMachineF0
{
  [global::System.Serializable]
  public class SlotMachineF0_FreeSpin : Thrift.Protocol.TBase
  {
    /// <summary>
    /// Stays null until it is assigned or read. A null list is not written even when its flag is
    /// raised.
    /// </summary>
    private System.Collections.Generic.List<EVDALIX.ELTATEC.SlotMachineF0.SlotMachineF0_MatrixLineWins> _matrixLineWins;
    private long _totalWin;
    public Isset __isset;
    [global::System.Serializable]
    public struct Isset {
      public bool matrixLineWins;
      public bool totalWin;
    }

    public System.Collections.Generic.List<EVDALIX.ELTATEC.SlotMachineF0.SlotMachineF0_MatrixLineWins> MatrixLineWins
    {
      get
      {
        return _matrixLineWins;
      }
      set
      {
        // The setter keeps the caller's list itself, so items added to that list afterwards are
        // also written by Write.
        __isset.matrixLineWins = true;
        this._matrixLineWins = value;
      }
    }

    public long TotalWin
    {
      get
      {
        return _totalWin;
      }
      set
      {
        __isset.totalWin = true;
        this._totalWin = value;
      }
    }

    /// <summary>
    /// Reads fields until Stop without clearing earlier state. A reused instance keeps values for
    /// fields that the new stream omits.
    /// </summary>
    public void Read (Thrift.Protocol.TProtocol iprot)
    {
      Thrift.Protocol.TStruct struc = iprot.ReadStructBegin();
      while (true)
      {
        Thrift.Protocol.TField field = iprot.ReadFieldBegin();
        if (field.Type == Thrift.Protocol.TType.Stop) { 
          break;
        }
        switch (field.ID)
        {
          case 1:
            // The list is taken only when the wire type is List. Any other type for ID 1 is
            // skipped and leaves MatrixLineWins unchanged.
            if (field.Type == Thrift.Protocol.TType.List) {
              {
                // A new list replaces any previous one, so a repeated field 1 does not append to
                // earlier contents.
                MatrixLineWins = new System.Collections.Generic.List<EVDALIX.ELTATEC.SlotMachineF0.SlotMachineF0_MatrixLineWins>();
                Thrift.Protocol.TList _list4 = iprot.ReadListBegin();
                // The element count comes from the list header. Each element's Read consumes
                // exactly its own struct, leaving the stream at the next element.
                for( int _i5 = 0; _i5 < _list4.Count; ++_i5)
                {
                  EVDALIX.ELTATEC.SlotMachineF0.SlotMachineF0_MatrixLineWins _elem6 = new EVDALIX.ELTATEC.SlotMachineF0.SlotMachineF0_MatrixLineWins();
                  _elem6 = new EVDALIX.ELTATEC.SlotMachineF0.SlotMachineF0_MatrixLineWins();
                  _elem6.Read(iprot);
                  MatrixLineWins.Add(_elem6);
                }
                // Closes the list after exactly the number of elements announced in its header.
                iprot.ReadListEnd();
              }
            } else { 
              Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 2:
            if (field.Type == Thrift.Protocol.TType.I64) {
              // The total is accepted only as a 64-bit integer.
              TotalWin = iprot.ReadI64();
            } else { 
              Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          default: 
            // Unknown field IDs are skipped by type so the remaining fields can still be read.
            Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
            break;
        }
        iprot.ReadFieldEnd();
      }
      iprot.ReadStructEnd();
    }

    /// <summary>
    /// Writes the list as field 1 and the total as field 2, followed by the Stop marker that Read
    /// waits for.
    /// </summary>
    public void Write(Thrift.Protocol.TProtocol oprot) {
      Thrift.Protocol.TStruct struc = new Thrift.Protocol.TStruct("SlotMachineF0_FreeSpin");
      oprot.WriteStructBegin(struc);
      Thrift.Protocol.TField field = new Thrift.Protocol.TField();
      // A flagged but empty list is still written with length zero. For example, MatrixLineWins =
      // new List<...>() emits field 1 with a count of 0.
      if (MatrixLineWins != null) {
        if (__isset.matrixLineWins) {
          field.Name = "matrixLineWins";
          field.Type = Thrift.Protocol.TType.List;
          field.ID = 1;
          oprot.WriteFieldBegin(field);
          {
            // The header count is taken from Count before iterating, so the list must not change
            // while it is being written.
            oprot.WriteListBegin(new Thrift.Protocol.TList(Thrift.Protocol.TType.Struct, MatrixLineWins.Count));
            foreach (EVDALIX.ELTATEC.SlotMachineF0.SlotMachineF0_MatrixLineWins _iter7 in MatrixLineWins)
            {
              // Each element must be non-null, since its Write is called directly.
              _iter7.Write(oprot);
            }
            oprot.WriteListEnd();
          }
          oprot.WriteFieldEnd();
        }
      }
      if (__isset.totalWin) {
        field.Name = "totalWin";
        field.Type = Thrift.Protocol.TType.I64;
        field.ID = 2;
        oprot.WriteFieldBegin(field);
        oprot.WriteI64(TotalWin);
        oprot.WriteFieldEnd();
      }
      oprot.WriteFieldStop();
      oprot.WriteStructEnd();
    }

    /// <summary>
    /// Lists are passed to Append(object), so they are rendered by List's own ToString rather than
    /// item by item.
    /// </summary>
    public override string ToString() {
      System.Text.StringBuilder __sb = new System.Text.StringBuilder("SlotMachineF0_FreeSpin(");
      __sb.Append("MatrixLineWins: ");
      __sb.Append(MatrixLineWins);
      __sb.Append(",TotalWin: ");
      __sb.Append(TotalWin);
      __sb.Append(")");
      return __sb.ToString();
    }

  }

}

namespace EVDALIX.ELTATEC.SlotMachineF0
{
  /// <summary>
  /// One entry: an int pay line and a long amount. Both are optional and written only when flagged.
  /// </summary>
  [global::System.Serializable]
  public class SlotMachineF0_LineWin : Thrift.Protocol.TBase
  {
    private int _payLine;
    private long _lineWin;
    public Isset __isset;
    [global::System.Serializable]
    public struct Isset {
      public bool payLine;
      public bool lineWin;
    }

    public int PayLine
    {
      get
      {
        return _payLine;
      }
      set
      {
        __isset.payLine = true;
        this._payLine = value;
      }
    }

    public long LineWin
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
    /// Accepts field 1 only as I32 and field 2 only as I64. Mismatched types and unknown IDs are
    /// skipped.
    /// </summary>
    public void Read (Thrift.Protocol.TProtocol iprot)
    {
      iprot.ReadStructBegin();
      while (true)
      {
        Thrift.Protocol.TField field = iprot.ReadFieldBegin();
        if (field.Type == Thrift.Protocol.TType.Stop) { 
          break;
        }
        switch (field.ID)
        {
          case 1:
            if (field.Type == Thrift.Protocol.TType.I32) {
              PayLine = iprot.ReadI32();
            } else { 
              Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 2:
            if (field.Type == Thrift.Protocol.TType.I64) {
              LineWin = iprot.ReadI64();
            } else { 
              Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          default: 
            Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
            break;
        }
        iprot.ReadFieldEnd();
      }
      iprot.ReadStructEnd();
    }

    /// <summary>
    /// Neither field is required. An entry with no flags raised writes only the Stop marker.
    /// </summary>
    public void Write(Thrift.Protocol.TProtocol oprot) {
      Thrift.Protocol.TStruct struc = new Thrift.Protocol.TStruct("SlotMachineF0_LineWin");
      oprot.WriteStructBegin(struc);
      Thrift.Protocol.TField field = new Thrift.Protocol.TField();
      if (__isset.payLine) {
        field.Name = "payLine";
        field.Type = Thrift.Protocol.TType.I32;
        field.ID = 1;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32(PayLine);
        oprot.WriteFieldEnd();
      }
      if (__isset.lineWin) {
        field.Name = "lineWin";
        field.Type = Thrift.Protocol.TType.I64;
        field.ID = 2;
        oprot.WriteFieldBegin(field);
        oprot.WriteI64(LineWin);
        oprot.WriteFieldEnd();
      }
      oprot.WriteFieldStop();
      oprot.WriteStructEnd();
    }

    public override string ToString() {
      System.Text.StringBuilder __sb = new System.Text.StringBuilder("SlotMachineF0_LineWin(");
      __sb.Append("PayLine: ");
      __sb.Append(PayLine);
      __sb.Append(",LineWin: ");
      __sb.Append(LineWin);
      __sb.Append(")");
      return __sb.ToString();
    }

  }

}
namespace EVDALIX.ELTATEC.SlotMachineF0
{
  /// <summary>
  /// One record: a grid of ints (field 1), a list of line win entries (field 2) and a long total
  /// (field 3).
  /// </summary>
  [global::System.Serializable]
  public class SlotMachineF0_MatrixLineWins : Thrift.Protocol.TBase
  {
    /// <summary>
    /// A list of rows, each row its own list of ints. Rows are read and written with separate
    /// headers, so their lengths may differ.
    /// </summary>
    private System.Collections.Generic.List<System.Collections.Generic.List<int>> _matrix;
    private System.Collections.Generic.List<EVDALIX.ELTATEC.SlotMachineF0.SlotMachineF0_LineWin> _lineWins;
    private long _totalWin;
    public Isset __isset;
    [global::System.Serializable]
    public struct Isset {
      public bool matrix;
      public bool lineWins;
      public bool totalWin;
    }

    public System.Collections.Generic.List<System.Collections.Generic.List<int>> Matrix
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

    public System.Collections.Generic.List<EVDALIX.ELTATEC.SlotMachineF0.SlotMachineF0_LineWin> LineWins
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

    public long TotalWin
    {
      get
      {
        return _totalWin;
      }
      set
      {
        __isset.totalWin = true;
        this._totalWin = value;
      }
    }

    public void Read (Thrift.Protocol.TProtocol iprot)
    {
      iprot.ReadStructBegin();
      while (true)
      {
        Thrift.Protocol.TField field = iprot.ReadFieldBegin();
        if (field.Type == Thrift.Protocol.TType.Stop) { 
          break;
        }
        switch (field.ID)
        {
          case 1:
            if (field.Type == Thrift.Protocol.TType.List) {
              {
                // The outer header gives the row count, and each row then has its own header and
                // count. For example, an outer count of 3 whose rows each announce 5 gives
                // Matrix[0] to Matrix[2] holding 5 ints each.
                Matrix = new System.Collections.Generic.List<System.Collections.Generic.List<int>>();
                Thrift.Protocol.TList _list8 = iprot.ReadListBegin();
                for( int _i9 = 0; _i9 < _list8.Count; ++_i9)
                {
                  // Each row is built fresh and added only after its inner list has been fully
                  // read.
                  System.Collections.Generic.List<int> _elem10 = new System.Collections.Generic.List<int>();
                  {
                    _elem10 = new System.Collections.Generic.List<int>();
                    Thrift.Protocol.TList _list11 = iprot.ReadListBegin();
                    for( int _i12 = 0; _i12 < _list11.Count; ++_i12)
                    {
                      int _elem13 = 0;
                      // Every cell is read as a 32-bit integer. No type check against the inner
                      // header is made here.
                      _elem13 = iprot.ReadI32();
                      _elem10.Add(_elem13);
                    }
                    iprot.ReadListEnd();
                  }
                  Matrix.Add(_elem10);
                }
                iprot.ReadListEnd();
              }
            } else { 
              Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 2:
            if (field.Type == Thrift.Protocol.TType.List) {
              {
                // As with the matrix, a new list replaces any earlier one. Each entry reads itself
                // through SlotMachineF0_LineWin.Read.
                LineWins = new System.Collections.Generic.List<EVDALIX.ELTATEC.SlotMachineF0.SlotMachineF0_LineWin>();
                Thrift.Protocol.TList _list14 = iprot.ReadListBegin();
                for( int _i15 = 0; _i15 < _list14.Count; ++_i15)
                {
                  EVDALIX.ELTATEC.SlotMachineF0.SlotMachineF0_LineWin _elem16 = new EVDALIX.ELTATEC.SlotMachineF0.SlotMachineF0_LineWin();
                  _elem16 = new EVDALIX.ELTATEC.SlotMachineF0.SlotMachineF0_LineWin();
                  _elem16.Read(iprot);
                  LineWins.Add(_elem16);
                }
                iprot.ReadListEnd();
              }
            } else { 
              Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 3:
            if (field.Type == Thrift.Protocol.TType.I64) {
              // The total here is field 3, whereas in SlotMachineF0_FreeSpin it is field 2. IDs
              // are per struct.
              TotalWin = iprot.ReadI64();
            } else { 
              Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          default: 
            Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
            break;
        }
        iprot.ReadFieldEnd();
      }
      iprot.ReadStructEnd();
    }

    public void Write(Thrift.Protocol.TProtocol oprot) {
      Thrift.Protocol.TStruct struc = new Thrift.Protocol.TStruct("SlotMachineF0_MatrixLineWins");
      oprot.WriteStructBegin(struc);
      Thrift.Protocol.TField field = new Thrift.Protocol.TField();
      // Both the flag and a non-null list are required before the matrix is written.
      if (Matrix != null && __isset.matrix) {
        field.Name = "matrix";
        field.Type = Thrift.Protocol.TType.List;
        field.ID = 1;
        oprot.WriteFieldBegin(field);
        {
          // The outer header declares List as its element type. Each row then writes an I32 header
          // with that row's Count. For example, [[1,2],[3]] writes an outer count of 2 and inner
          // counts of 2 and 1.
          oprot.WriteListBegin(new Thrift.Protocol.TList(Thrift.Protocol.TType.List, Matrix.Count));
          foreach ( System.Collections.Generic.List<int> _iter17 in Matrix)
          {
            // Each row must be non-null, since its Count is read directly.
            oprot.WriteListBegin(new Thrift.Protocol.TList(Thrift.Protocol.TType.I32, _iter17.Count));
            foreach (int _iter18 in _iter17)
            {
              oprot.WriteI32(_iter18);
            }
            oprot.WriteListEnd();
          }
          oprot.WriteListEnd();
        }
        oprot.WriteFieldEnd();
      }
      // Entries are written with the same struct layout that Read expects, each one through its
      // own Write.
      if (LineWins != null && __isset.lineWins) {
        field.Name = "lineWins";
        field.Type = Thrift.Protocol.TType.List;
        field.ID = 2;
        oprot.WriteFieldBegin(field);
        {
          oprot.WriteListBegin(new Thrift.Protocol.TList(Thrift.Protocol.TType.Struct, LineWins.Count));
          foreach (EVDALIX.ELTATEC.SlotMachineF0.SlotMachineF0_LineWin _iter19 in LineWins)
          {
            _iter19.Write(oprot);
          }
          oprot.WriteListEnd();
        }
        oprot.WriteFieldEnd();
      }
      if (__isset.totalWin) {
        field.Name = "totalWin";
        field.Type = Thrift.Protocol.TType.I64;
        field.ID = 3;
        oprot.WriteFieldBegin(field);
        oprot.WriteI64(TotalWin);
        oprot.WriteFieldEnd();
      }
      // The Stop marker closes the record so that the enclosing list reader moves on to the next
      // element.
      oprot.WriteFieldStop();
      oprot.WriteStructEnd();
    }

    /// <summary>
    /// Prints the total as a number. The two lists go through List's own ToString.
    /// </summary>
    public override string ToString() {
      System.Text.StringBuilder __sb = new System.Text.StringBuilder("SlotMachineF0_MatrixLineWins(");
      __sb.Append("Matrix: ");
      __sb.Append(Matrix);
      __sb.Append(",LineWins: ");
      __sb.Append(LineWins);
      __sb.Append(",TotalWin: ");
      __sb.Append(TotalWin);
      __sb.Append(")");
      return __sb.ToString();
    }

  }

}
