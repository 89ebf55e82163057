/*
 * Holds a single long NofWinners as field 1 of a Thrift struct, writes it only when its __isset
 * flag is set, and reads it back through the setter, which raises that flag.
 */
namespace EVDALIX.ELTATEC.SlotMachineE0 {
  
  [System.Serializable]
  public class SlotMachineE0_JackpotNtf : Thrift.Protocol.TBase {
    private long _nofWinners;
    
    public long NofWinners {
      get {
        return _nofWinners;
      }
      set {
        __isset.nofWinners = true;
        this._nofWinners = value;
      }
    }
    
    public Isset __isset;
    [System.Serializable]
    public struct Isset {
      public bool nofWinners;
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
            if (field.Type == Thrift.Protocol.TType.I64) {
              NofWinners = iprot.ReadI64();
            } else { 
              Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          // Skipping unknown IDs lets a stream carrying more fields than this class knows still
          // parse, with the extras dropped.
          default: 
            Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
            break;
        }
        iprot.ReadFieldEnd();
      }
      iprot.ReadStructEnd();
    }
    
    public void Write(Thrift.Protocol.TProtocol oprot) {
      Thrift.Protocol.TStruct struc = new Thrift.Protocol.TStruct("SlotMachineE0_JackpotNtf");
      oprot.WriteStructBegin(struc);
      Thrift.Protocol.TField field = new Thrift.Protocol.TField();
      // If NofWinners was never set, the struct is written as just a stop marker, and a fresh
      // reader ends with NofWinners = 0 and its flag false.
      if (__isset.nofWinners) {
        field.Name = "nofWinners";
        field.Type = Thrift.Protocol.TType.I64;
        field.ID = 1;
        oprot.WriteFieldBegin(field);
        oprot.WriteI64(NofWinners);
        oprot.WriteFieldEnd();
      }
      oprot.WriteFieldStop();
      oprot.WriteStructEnd();
    }
    
    public override string ToString() {
      System.Text.StringBuilder __sb = new System.Text.StringBuilder("SlotMachineE0_JackpotNtf(");
      __sb.Append("NofWinners: ");
      // Prints 0 both when the count is unset and when it was set to 0.
      __sb.Append(NofWinners);
      __sb.Append(")");
      return __sb.ToString();
    }

  }

}
