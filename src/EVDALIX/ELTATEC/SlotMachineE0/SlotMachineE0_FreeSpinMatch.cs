/*
 * Carries two Thrift list fields: MatchSymbols, a list of ints as field 1, and MatrixMatchWins, a
 * list of SlotMachineE0_MatrixMatchWin structs as field 2. Read allocates a new list for whichever
 * field appears and fills it up to the count in the list header, reading ints directly and letting
 * each struct element read itself. Write emits each list only when it is non-null and flagged in
 * __isset, writing element type, count and then every element. The two fields are independent, and
 * either may be absent on the wire.
 */
namespace EVDALIX.ELTATEC.SlotMachineE0 {
  
  /// <summary>
  /// &lt;p&gt; Win matching symbols, matchSymbols are not counted towards the win
  /// </summary>
  [System.Serializable]
  public class SlotMachineE0_FreeSpinMatch : Thrift.Protocol.TBase {
    private System.Collections.Generic.List<int> _matchSymbols;
    private System.Collections.Generic.List<SlotMachineE0_MatrixMatchWin> _matrixMatchWins;
    
    public System.Collections.Generic.List<int> MatchSymbols {
      get {
        return _matchSymbols;
      }
      set {
        __isset.matchSymbols = true;
        this._matchSymbols = value;
      }
    }
    
    public System.Collections.Generic.List<SlotMachineE0_MatrixMatchWin> MatrixMatchWins {
      get {
        return _matrixMatchWins;
      }
      set {
        __isset.matrixMatchWins = true;
        this._matrixMatchWins = value;
      }
    }
    
    /// <summary>
    /// The setters raise these flags even when null is assigned, which is why Write also checks
    /// each flagged list for null.
    /// </summary>
    public Isset __isset;
    [System.Serializable]
    public struct Isset {
      public bool matchSymbols;
      public bool matrixMatchWins;
    }
    
    public void Read (Thrift.Protocol.TProtocol iprot)
    {
      Thrift.Protocol.TField field;
      iprot.ReadStructBegin();
      while (true)
      {
        field = iprot.ReadFieldBegin();
        if (field.Type == Thrift.Protocol.TType.Stop) { 
          break;
        }
        switch (field.ID)
        {
          case 1:
            if (field.Type == Thrift.Protocol.TType.List) {
              {
                // Assigning through the setter marks the field present before any element is read,
                // so a header with count 0 still yields an empty, flagged list.
                MatchSymbols = new System.Collections.Generic.List<int>();
                Thrift.Protocol.TList _list46 = iprot.ReadListBegin();
                for( int _i47 = 0; _i47 < _list46.Count; ++_i47)
                {
                  // Each int comes straight from ReadI32 in wire order, so a list of [4, 7] on the
                  // wire becomes MatchSymbols = [4, 7].
                  int _elem48 = 0;
                  _elem48 = iprot.ReadI32();
                  MatchSymbols.Add(_elem48);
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
                // A repeated field 2 replaces the previous list instead of appending to it.
                MatrixMatchWins = new System.Collections.Generic.List<SlotMachineE0_MatrixMatchWin>();
                Thrift.Protocol.TList _list49 = iprot.ReadListBegin();
                for( int _i50 = 0; _i50 < _list49.Count; ++_i50)
                {
                  SlotMachineE0_MatrixMatchWin _elem51 = new SlotMachineE0_MatrixMatchWin();
                  _elem51 = new SlotMachineE0_MatrixMatchWin();
                  _elem51.Read(iprot);
                  MatrixMatchWins.Add(_elem51);
                }
                iprot.ReadListEnd();
              }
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
      Thrift.Protocol.TStruct struc = new Thrift.Protocol.TStruct("SlotMachineE0_FreeSpinMatch");
      oprot.WriteStructBegin(struc);
      Thrift.Protocol.TField field = new Thrift.Protocol.TField();
      if (MatchSymbols != null) {
        if (__isset.matchSymbols) {
          field.Name = "matchSymbols";
          field.Type = Thrift.Protocol.TType.List;
          field.ID = 1;
          oprot.WriteFieldBegin(field);
          {
            // The header declares I32 elements and the current Count, so the list must not change
            // between this call and the loop that writes its items.
            oprot.WriteListBegin(new Thrift.Protocol.TList(Thrift.Protocol.TType.I32, MatchSymbols.Count));
            foreach (int _iter52 in MatchSymbols)
            {
              oprot.WriteI32(_iter52);
            }
            oprot.WriteListEnd();
          }
          oprot.WriteFieldEnd();
        }
      }
      if (MatrixMatchWins != null) {
        if (__isset.matrixMatchWins) {
          field.Name = "matrixMatchWins";
          field.Type = Thrift.Protocol.TType.List;
          field.ID = 2;
          oprot.WriteFieldBegin(field);
          {
            // Each element then writes its full struct, including its own stop and end markers,
            // inside this list.
            oprot.WriteListBegin(new Thrift.Protocol.TList(Thrift.Protocol.TType.Struct, MatrixMatchWins.Count));
            foreach (SlotMachineE0_MatrixMatchWin _iter53 in MatrixMatchWins)
            {
              _iter53.Write(oprot);
            }
            oprot.WriteListEnd();
          }
          oprot.WriteFieldEnd();
        }
      }
      oprot.WriteFieldStop();
      oprot.WriteStructEnd();
    }
    
    public override string ToString() {
      System.Text.StringBuilder __sb = new System.Text.StringBuilder("SlotMachineE0_FreeSpinMatch(");
      __sb.Append("MatchSymbols: ");
      // Both lists print as their type names, not their contents.
      __sb.Append(MatchSymbols);
      __sb.Append(",MatrixMatchWins: ");
      __sb.Append(MatrixMatchWins);
      __sb.Append(")");
      return __sb.ToString();
    }

  }

}
