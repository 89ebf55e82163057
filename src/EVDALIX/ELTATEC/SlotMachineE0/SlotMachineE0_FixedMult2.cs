/*
 * Pairs an int Multiplier (field 1, I32) with a long Win (field 2, I64) and carries them through a
 * Thrift protocol. Setters record presence in __isset, and Write checks those flags to decide
 * which fields go out. Read calls the same setters, so decoded fields come back flagged. The wire
 * layout is the same as SlotMachineE0_FixedMult1, and only the struct name passed to
 * WriteStructBegin differs between the two.
 */
namespace EVDALIX.ELTATEC.SlotMachineE0 {
  
  [System.Serializable]
  public class SlotMachineE0_FixedMult2 : Thrift.Protocol.TBase {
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
    
    /// <summary>
    /// Read does not reset these flags, so fields missing from a stream keep whatever flags and
    /// values the instance already had.
    /// </summary>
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
        if (field.Type == Thrift.Protocol.TType.Stop) { 
          break;
        }
        switch (field.ID)
        {
          case 1:
            // The type check covers a field 1 written with another type; such a field is skipped
            // and Multiplier stays unset.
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
          default: 
            Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
            break;
        }
        iprot.ReadFieldEnd();
      }
      iprot.ReadStructEnd();
    }
    
    public void Write(Thrift.Protocol.TProtocol oprot) {
      Thrift.Protocol.TStruct struc = new Thrift.Protocol.TStruct("SlotMachineE0_FixedMult2");
      oprot.WriteStructBegin(struc);
      // One TField instance is reused for every field, and its name, type and ID are all
      // reassigned before each WriteFieldBegin.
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
      oprot.WriteFieldStop();
      oprot.WriteStructEnd();
    }
    
    public override string ToString() {
      // Values print whether or not they were set, e.g. "SlotMachineE0_FixedMult2(Multiplier:
      // 0,Win: 0)" for a new object.
      System.Text.StringBuilder __sb = new System.Text.StringBuilder("SlotMachineE0_FixedMult2(");
      __sb.Append("Multiplier: ");
      __sb.Append(Multiplier);
      __sb.Append(",Win: ");
      __sb.Append(Win);
      __sb.Append(")");
      return __sb.ToString();
    }

  }

}
