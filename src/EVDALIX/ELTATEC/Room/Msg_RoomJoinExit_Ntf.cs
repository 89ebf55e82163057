/*
 * Notifies about a single observer by wrapping one optional ObserverInfo struct as Thrift field 1.
 * Setting the property flags it in __isset. Write emits the field only when it is flagged and
 * non-null, and Read fills it through the same property.
 */
namespace EVDALIX.ELTATEC.Room {

  [System.Serializable]
  public class Msg_RoomJoinExit_Ntf : Thrift.Protocol.TBase {

    private ObserverInfo _observerInfo;

    public Isset __isset;

    [System.Serializable]
    public struct Isset {
      public bool observerInfo;
    }

    public Msg_RoomJoinExit_Ntf() {
    }

    public ObserverInfo ObserverInfo {
      get {
        return _observerInfo;
      }
      set {
        __isset.observerInfo = true;
        this._observerInfo = value;
      }
    }

    public void Read(Thrift.Protocol.TProtocol iprot) {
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
            if (field.Type == Thrift.Protocol.TType.Struct) {
              // A new ObserverInfo is created and assigned, which sets the flag, and then reads
              // its own fields up to its nested Stop marker. A field 1 with a non-struct type is
              // skipped instead.
              this.ObserverInfo = new ObserverInfo();
              this.ObserverInfo.Read(iprot);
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
      Thrift.Protocol.TStruct struc = new Thrift.Protocol.TStruct("Msg_RoomJoinExit_Ntf");
      oprot.WriteStructBegin(struc);
      Thrift.Protocol.TField field = new Thrift.Protocol.TField();
      // With no observer set, or with it set to null, only the Stop marker is written. Read
      // decodes that as an object whose ObserverInfo stays null.
      if (this.ObserverInfo != null && __isset.observerInfo) {
        field.Name = "observerInfo";
        field.Type = Thrift.Protocol.TType.Struct;
        field.ID = 1;
        oprot.WriteFieldBegin(field);
        this.ObserverInfo.Write(oprot);
        oprot.WriteFieldEnd();
      }
      oprot.WriteFieldStop();
      oprot.WriteStructEnd();
    }

    public override string ToString() {
      System.Text.StringBuilder __sb = new System.Text.StringBuilder("Msg_RoomJoinExit_Ntf(");
      __sb.Append("ObserverInfo: ");
      __sb.Append(this.ObserverInfo== null ? "<null>" : this.ObserverInfo.ToString());
      __sb.Append(")");
      return __sb.ToString();
    }

  }

}
