/*
 * Carries one boolean pause flag as Thrift field 1, read and written through a property whose
 * setter also marks __isset.isPause.
 */
namespace EVDALIX.ELTATEC.Room {

  [System.Serializable]
  public class Msg_UserNetworkPauseStatus : Thrift.Protocol.TBase {

    private bool _isPause;

    public Isset __isset;

    [System.Serializable]
    public struct Isset {
      public bool isPause;
    }

    public Msg_UserNetworkPauseStatus() {
    }

    public bool IsPause {
      get {
        return _isPause;
      }
      set {
        // Because the flag is set on assignment, IsPause = false is still written. Only a
        // never-assigned instance omits field 1. Reading such a message leaves IsPause false with
        // its flag unset, so the two cases differ only in __isset.isPause.
        __isset.isPause = true;
        this._isPause = value;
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
            // A field 1 with a non-Bool type is skipped, which leaves IsPause unchanged.
            if (field.Type == Thrift.Protocol.TType.Bool) {
              IsPause = iprot.ReadBool();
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
      Thrift.Protocol.TStruct struc = new Thrift.Protocol.TStruct("Msg_UserNetworkPauseStatus");
      oprot.WriteStructBegin(struc);
      Thrift.Protocol.TField field = new Thrift.Protocol.TField();
      if (__isset.isPause) {
        field.Name = "isPause";
        field.Type = Thrift.Protocol.TType.Bool;
        field.ID = 1;
        oprot.WriteFieldBegin(field);
        oprot.WriteBool(IsPause);
        oprot.WriteFieldEnd();
      }
      oprot.WriteFieldStop();
      oprot.WriteStructEnd();
    }

    public override string ToString() {
      System.Text.StringBuilder __sb = new System.Text.StringBuilder("Msg_UserNetworkPauseStatus(");
      __sb.Append("IsPause: ");
      __sb.Append(IsPause);
      __sb.Append(")");
      return __sb.ToString();
    }

  }

}
