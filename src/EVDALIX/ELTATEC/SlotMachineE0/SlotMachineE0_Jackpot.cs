/*
 * Carries a jackpot result as three Thrift fields: an int Multiplier (1) and two longs, Win (2)
 * and NofWinners (3). Each setter marks its field in __isset. Write emits only marked fields in ID
 * order, followed by a stop. Read dispatches on the field ID and checks the expected type before
 * calling the setter, so fields may arrive in any order.
 */
namespace EVDALIX.ELTATEC.SlotMachineE0 {
  
  [System.Serializable]
  public class SlotMachineE0_Jackpot : Thrift.Protocol.TBase {
    private int _multiplier;
    private long _win;
    /// <summary>
    /// Held as a long, like Win, and written as I64. A field 3 sent as I32 is skipped on read
    /// rather than widened.
    /// </summary>
    private long _nofWinners;
    
    public int Multiplier {
      get {
        return _multiplier;
      }
      set {
        __isset.multiplier = true;
        this._multiplier = value;
      }
    }
    
    public long Win {
      get {
        return _win;
      }
      set {
        __isset.win = true;
        this._win = value;
      }
    }
    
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
      public bool multiplier;
      public bool win;
      /// <summary>
      /// One flag per field. All start false, so a new instance writes only the stop marker.
      /// </summary>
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
            if (field.Type == Thrift.Protocol.TType.I32) {
              Multiplier = iprot.ReadI32();
            } else { 
              Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 2:
            if (field.Type == Thrift.Protocol.TType.I64) {
              Win = iprot.ReadI64();
            } else { 
              Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 3:
            if (field.Type == Thrift.Protocol.TType.I64) {
              NofWinners = iprot.ReadI64();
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
      Thrift.Protocol.TStruct struc = new Thrift.Protocol.TStruct("SlotMachineE0_Jackpot");
      oprot.WriteStructBegin(struc);
      Thrift.Protocol.TField field = new Thrift.Protocol.TField();
      if (__isset.multiplier) {
        field.Name = "multiplier";
        field.Type = Thrift.Protocol.TType.I32;
        field.ID = 1;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32(Multiplier);
        oprot.WriteFieldEnd();
      }
      if (__isset.win) {
        field.Name = "win";
        field.Type = Thrift.Protocol.TType.I64;
        field.ID = 2;
        oprot.WriteFieldBegin(field);
        oprot.WriteI64(Win);
        oprot.WriteFieldEnd();
      }
      // For example, setting Multiplier = 2 and Win = 5000 while leaving NofWinners untouched
      // writes fields 1 and 2 only, and on the reading side the NofWinners flag stays false.
      if (__isset.nofWinners) {
        field.Name = "nofWinners";
        field.Type = Thrift.Protocol.TType.I64;
        field.ID = 3;
        oprot.WriteFieldBegin(field);
        oprot.WriteI64(NofWinners);
        oprot.WriteFieldEnd();
      }
      oprot.WriteFieldStop();
      oprot.WriteStructEnd();
    }
    
    public override string ToString() {
      System.Text.StringBuilder __sb = new System.Text.StringBuilder("SlotMachineE0_Jackpot(");
      __sb.Append("Multiplier: ");
      __sb.Append(Multiplier);
      __sb.Append(",Win: ");
      __sb.Append(Win);
      __sb.Append(",NofWinners: ");
      // Unset values print as their defaults, so NofWinners shows 0 whether it was absent or sent
      // as 0. Only __isset tells the two apart.
      __sb.Append(NofWinners);
      __sb.Append(")");
      return __sb.ToString();
    }

  }

}
