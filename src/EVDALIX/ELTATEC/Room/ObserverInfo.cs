/*
 * Describes one observer as a Thrift struct of four optional fields: a 64-bit GSN, nickname and
 * profile image strings, and a 64-bit money amount. Each setter marks its flag in __isset. Write
 * emits the flagged fields in ID order and leaves out null strings. Read restores the fields
 * through the setters, skipping unknown IDs and mismatched types. The room join message and the
 * observer notification both nest this struct, calling its Read and Write in the middle of their
 * own streams.
 */
namespace EVDALIX.ELTATEC.Room {

  [System.Serializable]
  public class ObserverInfo : Thrift.Protocol.TBase {

    private long _GSN;

    private string _nickName;

    private string _profileImage;

    private long _money;

    /// <summary>
    /// Every flag starts false. The flag named GSN can share its name with the property because one
    /// lives in the Isset struct and the other on the class.
    /// </summary>
    public Isset __isset;

    [System.Serializable]
    public struct Isset {
      public bool GSN;
      public bool nickName;
      public bool profileImage;
      public bool money;
    }

    public ObserverInfo() {
    }

    public long GSN {
      get {
        return _GSN;
      }
      set {
        __isset.GSN = true;
        this._GSN = value;
      }
    }

    public string NickName {
      get {
        return _nickName;
      }
      set {
        __isset.nickName = true;
        this._nickName = value;
      }
    }

    public string ProfileImage {
      get {
        return _profileImage;
      }
      set {
        __isset.profileImage = true;
        this._profileImage = value;
      }
    }

    public long Money {
      get {
        return _money;
      }
      set {
        __isset.money = true;
        this._money = value;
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
            if (field.Type == Thrift.Protocol.TType.I64) {
              GSN = iprot.ReadI64();
            } else { 
              Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 2:
            // Strings are accepted only with the String wire type. Any other type for IDs 2 or 3
            // is skipped, and the property stays as it was.
            if (field.Type == Thrift.Protocol.TType.String) {
              NickName = iprot.ReadString();
            } else { 
              Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 3:
            if (field.Type == Thrift.Protocol.TType.String) {
              ProfileImage = iprot.ReadString();
            } else { 
              Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 4:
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
      Thrift.Protocol.TStruct struc = new Thrift.Protocol.TStruct("ObserverInfo");
      oprot.WriteStructBegin(struc);
      Thrift.Protocol.TField field = new Thrift.Protocol.TField();
      if (__isset.GSN) {
        field.Name = "GSN";
        field.Type = Thrift.Protocol.TType.I64;
        field.ID = 1;
        oprot.WriteFieldBegin(field);
        oprot.WriteI64(GSN);
        oprot.WriteFieldEnd();
      }
      // A flagged but null NickName or ProfileImage is left out rather than written, so after a
      // round trip the reader sees the field as unset.
      if (NickName != null && __isset.nickName) {
        field.Name = "nickName";
        field.Type = Thrift.Protocol.TType.String;
        field.ID = 2;
        oprot.WriteFieldBegin(field);
        oprot.WriteString(NickName);
        oprot.WriteFieldEnd();
      }
      if (ProfileImage != null && __isset.profileImage) {
        field.Name = "profileImage";
        field.Type = Thrift.Protocol.TType.String;
        field.ID = 3;
        oprot.WriteFieldBegin(field);
        oprot.WriteString(ProfileImage);
        oprot.WriteFieldEnd();
      }
      // Money is written whenever it is flagged, including 0 or negative amounts; no range is
      // checked here.
      if (__isset.money) {
        field.Name = "money";
        field.Type = Thrift.Protocol.TType.I64;
        field.ID = 4;
        oprot.WriteFieldBegin(field);
        oprot.WriteI64(Money);
        oprot.WriteFieldEnd();
      }
      oprot.WriteFieldStop();
      oprot.WriteStructEnd();
    }

    /// <summary>
    /// Strings are appended as they are, so a null NickName or ProfileImage leaves nothing between
    /// its label and the next comma. Unset numbers print as 0.
    /// </summary>
    public override string ToString() {
      System.Text.StringBuilder __sb = new System.Text.StringBuilder("ObserverInfo(");
      __sb.Append("GSN: ");
      __sb.Append(GSN);
      __sb.Append(",NickName: ");
      __sb.Append(NickName);
      __sb.Append(",ProfileImage: ");
      __sb.Append(ProfileImage);
      __sb.Append(",Money: ");
      __sb.Append(Money);
      __sb.Append(")");
      return __sb.ToString();
    }

  }

}
