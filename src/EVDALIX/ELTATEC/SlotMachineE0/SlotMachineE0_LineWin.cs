/*
 * Describes one payline result as a Thrift struct: field 1 is a list of booleans, Lights, and
 * field 2 is a long Win. Read makes a new bool list sized by the list header and fills it in wire
 * order. It reads Win only when it arrives as I64 and skips anything else. Write sends Lights only
 * when it is non-null and flagged, sends Win only when flagged, and then writes the stop marker.
 */
namespace EVDALIX.ELTATEC.SlotMachineE0 {
  
  [System.Serializable]
  public class SlotMachineE0_LineWin : Thrift.Protocol.TBase {
    private System.Collections.Generic.List<bool> _lights;
    private long _win;
    
    /// <summary>
    /// &lt;p&gt; Size is same as the payline, true where the win is (light on)
    /// </summary>
    public System.Collections.Generic.List<bool> Lights {
      get {
        return _lights;
      }
      set {
        __isset.lights = true;
        this._lights = value;
      }
    }
    
    /// <summary>
    /// &lt;p&gt; Win amount at this payline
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
      public bool lights;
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
            if (field.Type == Thrift.Protocol.TType.List) {
              {
                // Element order is kept, so a wire list [true, true, false] gives Lights[0] and
                // Lights[1] true and Lights[2] false.
                Lights = new System.Collections.Generic.List<bool>();
                Thrift.Protocol.TList _list45 = iprot.ReadListBegin();
                for( int _i46 = 0; _i46 < _list45.Count; ++_i46)
                {
                  bool _elem47 = false;
                  _elem47 = iprot.ReadBool();
                  Lights.Add(_elem47);
                }
                iprot.ReadListEnd();
              }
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
      Thrift.Protocol.TStruct struc = new Thrift.Protocol.TStruct("SlotMachineE0_LineWin");
      oprot.WriteStructBegin(struc);
      Thrift.Protocol.TField field = new Thrift.Protocol.TField();
      // A null Lights with its flag set is left out rather than written, so a fresh reader sees no
      // field 1 and keeps Lights null.
      if (Lights != null) {
        if (__isset.lights) {
          field.Name = "lights";
          field.Type = Thrift.Protocol.TType.List;
          field.ID = 1;
          oprot.WriteFieldBegin(field);
          {
            // The header carries Bool and the list's count, e.g. three for [true, true, false],
            // followed by one WriteBool per entry.
            oprot.WriteListBegin(new Thrift.Protocol.TList(Thrift.Protocol.TType.Bool, Lights.Count));
            foreach (bool _iter48 in Lights)
            {
              oprot.WriteBool(_iter48);
            }
            oprot.WriteListEnd();
          }
          oprot.WriteFieldEnd();
        }
      }
      // Win is independent of Lights: with Win = 200 and Lights unset, only field 2 and the stop
      // marker are written.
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
      System.Text.StringBuilder __sb = new System.Text.StringBuilder("SlotMachineE0_LineWin(");
      __sb.Append("Lights: ");
      // Lights prints as the list's type name, so the flags themselves do not appear in this text.
      __sb.Append(Lights);
      __sb.Append(",Win: ");
      __sb.Append(Win);
      __sb.Append(")");
      return __sb.ToString();
    }

  }

}
