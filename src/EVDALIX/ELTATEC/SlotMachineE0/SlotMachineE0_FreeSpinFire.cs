/*
 * Wraps one list of SlotMachineE0_MatrixLineWin structs as field 1 of a Thrift struct. Read builds
 * a fresh list and has each element read itself from the same protocol in turn. Write sends a
 * Struct-typed list header followed by each element's own Write. The field goes out only when the
 * list is non-null and its __isset flag is set.
 */
namespace EVDALIX.ELTATEC.SlotMachineE0 {
  
  [System.Serializable]
  public class SlotMachineE0_FreeSpinFire : Thrift.Protocol.TBase {
    private System.Collections.Generic.List<SlotMachineE0_MatrixLineWin> _matrixLineWins;
    
    public System.Collections.Generic.List<SlotMachineE0_MatrixLineWin> MatrixLineWins {
      get {
        return _matrixLineWins;
      }
      set {
        __isset.matrixLineWins = true;
        this._matrixLineWins = value;
      }
    }
    
    public Isset __isset;
    [System.Serializable]
    public struct Isset {
      public bool matrixLineWins;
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
                // A new list replaces any existing one, so a repeated field 1 keeps only the last
                // list read. A zero-count list still leaves MatrixLineWins set to an empty,
                // flagged list.
                MatrixLineWins = new System.Collections.Generic.List<SlotMachineE0_MatrixLineWin>();
                Thrift.Protocol.TList _list52 = iprot.ReadListBegin();
                // The element count comes from the list header, and each element consumes its own
                // bytes, so the loop runs exactly that many times before ReadListEnd.
                for( int _i53 = 0; _i53 < _list52.Count; ++_i53)
                {
                  SlotMachineE0_MatrixLineWin _elem54 = new SlotMachineE0_MatrixLineWin();
                  _elem54 = new SlotMachineE0_MatrixLineWin();
                  _elem54.Read(iprot);
                  MatrixLineWins.Add(_elem54);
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
      Thrift.Protocol.TStruct struc = new Thrift.Protocol.TStruct("SlotMachineE0_FreeSpinFire");
      oprot.WriteStructBegin(struc);
      Thrift.Protocol.TField field = new Thrift.Protocol.TField();
      // Both checks are needed because the setter raises the flag even when null is assigned, and
      // Count could not be read from a null list.
      if (MatrixLineWins != null) {
        if (__isset.matrixLineWins) {
          field.Name = "matrixLineWins";
          field.Type = Thrift.Protocol.TType.List;
          field.ID = 1;
          oprot.WriteFieldBegin(field);
          {
            oprot.WriteListBegin(new Thrift.Protocol.TList(Thrift.Protocol.TType.Struct, MatrixLineWins.Count));
            foreach (SlotMachineE0_MatrixLineWin _iter55 in MatrixLineWins)
            {
              _iter55.Write(oprot);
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
      System.Text.StringBuilder __sb = new System.Text.StringBuilder("SlotMachineE0_FreeSpinFire(");
      __sb.Append("MatrixLineWins: ");
      // Append on a list prints its type name, not its contents, and a null list adds nothing
      // after the label.
      __sb.Append(MatrixLineWins);
      __sb.Append(")");
      return __sb.ToString();
    }

  }

}
