/*
 * Holds an int X and a long Money and moves them to and from a Thrift protocol stream as one
 * struct, with X as field 1 and Money as field 2. Each property setter also raises its flag in
 * __isset, and Write sends only flagged fields, so a value that was never assigned is left off the
 * wire rather than sent as zero. Read fills the object through the same setters, so after a read
 * the flags show which fields the stream carried.
 */
namespace EVDALIX.ELTATEC.SlotMachineD0 {
  
  [System.Serializable]
  public class SlotMachineD0_WinLevelInfo : Thrift.Protocol.TBase {
    private int _x;
    private long _money;
    
    public int X {
      get {
        return _x;
      }
      set {
        // The flag is raised on every assignment, so even setting 0 counts as present and will be
        // written.
        __isset.x = true;
        this._x = value;
      }
    }
    
    /// <summary>
    /// &lt;p&gt; Win money of the current win level
    /// </summary>
    public long Money {
      get {
        return _money;
      }
      set {
        __isset.money = true;
        this._money = value;
      }
    }
    
    /// <summary>
    /// Public and mutable: clearing a flag here drops that field from the next Write while its
    /// value stays readable.
    /// </summary>
    public Isset __isset;
    [System.Serializable]
    public struct Isset {
      public bool x;
      public bool money;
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
              // A field 1 that arrives with a type other than I32 is skipped, so X keeps its
              // previous value and flag. Read never clears flags, so reusing an instance keeps
              // values from an earlier read for fields the new stream omits.
              X = iprot.ReadI32();
            } else { 
              Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 2:
            if (field.Type == Thrift.Protocol.TType.I64) {
              Money = iprot.ReadI64();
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
      Thrift.Protocol.TStruct struc = new Thrift.Protocol.TStruct("SlotMachineD0_WinLevelInfo");
      oprot.WriteStructBegin(struc);
      Thrift.Protocol.TField field = new Thrift.Protocol.TField();
      if (__isset.x) {
        field.Name = "x";
        field.Type = Thrift.Protocol.TType.I32;
        field.ID = 1;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32(X);
        oprot.WriteFieldEnd();
      }
      if (__isset.money) {
        field.Name = "money";
        field.Type = Thrift.Protocol.TType.I64;
        field.ID = 2;
        oprot.WriteFieldBegin(field);
        oprot.WriteI64(Money);
        oprot.WriteFieldEnd();
      }
      oprot.WriteFieldStop();
      oprot.WriteStructEnd();
    }
    
    public override string ToString() {
      System.Text.StringBuilder __sb = new System.Text.StringBuilder("SlotMachineD0_WinLevelInfo(");
      __sb.Append("X: ");
      // Values print whether or not they were set, so an unset X shows as 0, e.g.
      // "SlotMachineD0_WinLevelInfo(X: 0,Money: 1500)".
      __sb.Append(X);
      __sb.Append(",Money: ");
      __sb.Append(Money);
      __sb.Append(")");
      return __sb.ToString();
    }

  }

}
