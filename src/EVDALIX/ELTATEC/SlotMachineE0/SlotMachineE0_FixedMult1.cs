/*
 * Carries an int Multiplier and a long Win as a Thrift struct, with Multiplier as field 1 and Win
 * as field 2. Assigning either property marks it in __isset. Write emits only marked fields and
 * ends with a stop marker, and Read rebuilds the object field by field until it meets that marker.
 * Its layout and code match SlotMachineE0_FixedMult2 except for the struct name written at the
 * start.
 */
namespace EVDALIX.ELTATEC.SlotMachineE0 {
  
  [System.Serializable]
  public class SlotMachineE0_FixedMult1 : Thrift.Protocol.TBase {
    private int _multiplier;
    private long _win;
    
    /// <summary>
    /// &lt;p&gt; Multiplier for fixed special
    /// </summary>
    public int Multiplier {
      get {
        return _multiplier;
      }
      set {
        __isset.multiplier = true;
        this._multiplier = value;
      }
    }
    
    /// <summary>
    /// &lt;p&gt; Win for fixed special
    /// </summary>
    public long Win {
      get {
        return _win;
      }
      set {
        __isset.win = true;
        this._win = value;
      }
    }
    
    public Isset __isset;
    [System.Serializable]
    public struct Isset {
      public bool multiplier;
      public bool win;
    }
    
    public void Read (Thrift.Protocol.TProtocol iprot)
    {
      Thrift.Protocol.TField field;
      iprot.ReadStructBegin();
      while (true)
      {
        field = iprot.ReadFieldBegin();
        // The stop field ends the struct, and without this break the loop would keep reading past
        // it into whatever follows in the stream.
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
          // Unknown IDs are skipped rather than rejected, so a stream with extra fields still
          // reads, with those fields dropped.
          default: 
            Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
            break;
        }
        iprot.ReadFieldEnd();
      }
      iprot.ReadStructEnd();
    }
    
    public void Write(Thrift.Protocol.TProtocol oprot) {
      Thrift.Protocol.TStruct struc = new Thrift.Protocol.TStruct("SlotMachineE0_FixedMult1");
      oprot.WriteStructBegin(struc);
      Thrift.Protocol.TField field = new Thrift.Protocol.TField();
      // For example, with Multiplier = 3 set and Win never assigned, only field 1 is written
      // before the stop, and a reader sees Win as 0 with its flag false.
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
      oprot.WriteFieldStop();
      oprot.WriteStructEnd();
    }
    
    public override string ToString() {
      System.Text.StringBuilder __sb = new System.Text.StringBuilder("SlotMachineE0_FixedMult1(");
      __sb.Append("Multiplier: ");
      __sb.Append(Multiplier);
      __sb.Append(",Win: ");
      __sb.Append(Win);
      __sb.Append(")");
      return __sb.ToString();
    }

  }

}
