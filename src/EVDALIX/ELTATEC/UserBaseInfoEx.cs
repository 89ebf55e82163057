/*
 * Holds one user's basic profile and device record and converts it to and from the Thrift wire
 * format. Each property setter stores its value and raises the matching flag in __isset. Read
 * fills the object through those same setters, and Write checks the flags to decide which fields
 * to emit. As a result, a Read followed by a Write re-emits the recognised fields that arrived,
 * provided their strings are non-null. Field ids are fixed per member (1–5, 7–11, 13–15) and must
 * match on both sides. ToString prints every member regardless of the flags.
 */
using System;
using System.Text;
using Thrift;
using Thrift.Collections;
using Thrift.Protocol;
using Thrift.Transport;


namespace EVDALIX.ELTATEC
{
  [Serializable]
  public class UserBaseInfoEx : TBase
  {
    /// <summary>
    /// Backing fields start at the CLR defaults (0 or null), so a value read back from a property
    /// does not prove it was ever set; __isset is what records that.
    /// </summary>
    private int ___USN;
    private string _UID;
    private string _nickName;
    private string _userType;
    private string _profileImage;
    private string _platForm;
    private int _platformNumber;
    private string _deviceInfo;
    private string _publicIP;
    private string _deviceUniqueID;
    private long _GSN;
    private int _BypassSlotMaintenance;
    private int _storeType;

    /// <summary>
    /// Every setter follows this pattern: the flag is raised even when the assigned value is 0 or
    /// null, so assigning a default still marks the field as present.
    /// </summary>
    public int __USN
    {
      get
      {
        return ___USN;
      }
      set
      {
        __isset.__USN = true;
        this.___USN = value;
      }
    }

    public string UID
    {
      get
      {
        return _UID;
      }
      set
      {
        __isset.UID = true;
        this._UID = value;
      }
    }

    public string NickName
    {
      get
      {
        return _nickName;
      }
      set
      {
        __isset.nickName = true;
        this._nickName = value;
      }
    }

    public string UserType
    {
      get
      {
        return _userType;
      }
      set
      {
        __isset.userType = true;
        this._userType = value;
      }
    }

    public string ProfileImage
    {
      get
      {
        return _profileImage;
      }
      set
      {
        __isset.profileImage = true;
        this._profileImage = value;
      }
    }

    public string PlatForm
    {
      get
      {
        return _platForm;
      }
      set
      {
        __isset.platForm = true;
        this._platForm = value;
      }
    }

    public int PlatformNumber
    {
      get
      {
        return _platformNumber;
      }
      set
      {
        __isset.platformNumber = true;
        this._platformNumber = value;
      }
    }

    public string DeviceInfo
    {
      get
      {
        return _deviceInfo;
      }
      set
      {
        __isset.deviceInfo = true;
        this._deviceInfo = value;
      }
    }

    public string PublicIP
    {
      get
      {
        return _publicIP;
      }
      set
      {
        __isset.publicIP = true;
        this._publicIP = value;
      }
    }

    public string DeviceUniqueID
    {
      get
      {
        return _deviceUniqueID;
      }
      set
      {
        __isset.deviceUniqueID = true;
        this._deviceUniqueID = value;
      }
    }

    public long GSN
    {
      get
      {
        return _GSN;
      }
      set
      {
        __isset.GSN = true;
        this._GSN = value;
      }
    }

    public int BypassSlotMaintenance
    {
      get
      {
        return _BypassSlotMaintenance;
      }
      set
      {
        __isset.BypassSlotMaintenance = true;
        this._BypassSlotMaintenance = value;
      }
    }

    public int StoreType
    {
      get
      {
        return _storeType;
      }
      set
      {
        __isset.storeType = true;
        this._storeType = value;
      }
    }


    /// <summary>
    /// This is a public field rather than a property. Because Isset is a struct, the setters'
    /// __isset.X = true mutates this field in place, whereas through a property the compiler would
    /// reject assigning to the returned copy. Callers can also lower a flag here to stop Write from
    /// emitting that member.
    /// </summary>
    public Isset __isset;
    /// <summary>
    /// All flags default to false, so a fresh instance writes no fields at all until properties are
    /// assigned or Read is called.
    /// </summary>
    [Serializable]
    public struct Isset
    {
      public bool __USN;
      public bool UID;
      public bool nickName;
      public bool userType;
      public bool profileImage;
      public bool platForm;
      public bool platformNumber;
      public bool deviceInfo;
      public bool publicIP;
      public bool deviceUniqueID;
      public bool GSN;
      public bool BypassSlotMaintenance;
      public bool storeType;
    }

    /// <summary>
    /// Consumes one struct field by field until a Stop marker, dispatching on field id. It never
    /// resets existing state, so calling it on a populated instance merges: members absent from the
    /// stream keep their old values and flags. No field is required, and an empty struct leaves
    /// everything untouched.
    /// </summary>
    public void Read(TProtocol iprot)
    {
      TField field;
      iprot.ReadStructBegin();
      while (true)
      {
        field = iprot.ReadFieldBegin();
        // Stop ends the field list; ReadFieldEnd is not called for it, only ReadStructEnd after
        // the loop.
        if (field.Type == TType.Stop)
        { 
          break;
        }
        // A field is accepted only when both its id and its wire type match. For example, id 2
        // arriving as I32 is skipped, leaving UID and its flag unchanged.
        switch (field.ID)
        {
          case 1:
            if (field.Type == TType.I32)
            {
              __USN = iprot.ReadI32();
            }
            else
            { 
              // Skip consumes the mismatched value whatever its type, keeping the stream
              // positioned at the next field header.
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 2:
            if (field.Type == TType.String)
            {
              UID = iprot.ReadString();
            }
            else
            { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 3:
            if (field.Type == TType.String)
            {
              NickName = iprot.ReadString();
            }
            else
            { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 4:
            if (field.Type == TType.String)
            {
              UserType = iprot.ReadString();
            }
            else
            { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 5:
            if (field.Type == TType.String)
            {
              ProfileImage = iprot.ReadString();
            }
            else
            { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          // Ids 6 and 12 have no member here; like any other unlisted id, they fall to the default
          // branch and are skipped.
          case 7:
            if (field.Type == TType.String)
            {
              PlatForm = iprot.ReadString();
            }
            else
            { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 8:
            if (field.Type == TType.I32)
            {
              PlatformNumber = iprot.ReadI32();
            }
            else
            { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 9:
            if (field.Type == TType.String)
            {
              DeviceInfo = iprot.ReadString();
            }
            else
            { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 10:
            if (field.Type == TType.String)
            {
              PublicIP = iprot.ReadString();
            }
            else
            { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 11:
            if (field.Type == TType.String)
            {
              DeviceUniqueID = iprot.ReadString();
            }
            else
            { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 13:
            if (field.Type == TType.I64)
            {
              GSN = iprot.ReadI64();
            }
            else
            { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 14:
            if (field.Type == TType.I32)
            {
              BypassSlotMaintenance = iprot.ReadI32();
            }
            else
            { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 15:
            if (field.Type == TType.I32)
            {
              StoreType = iprot.ReadI32();
            }
            else
            { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          // Unknown ids are discarded rather than rejected, so a peer can send extra fields
          // without breaking this reader.
          default: 
            TProtocolUtil.Skip(iprot, field.Type);
            break;
        }
        iprot.ReadFieldEnd();
      }
      iprot.ReadStructEnd();
    }

    /// <summary>
    /// Emits only the members whose __isset flag is raised, in ascending id order, followed by the
    /// Stop marker. String members also need a non-null value: setting UID = null raises the flag,
    /// but UID is still omitted. Numeric members are written whenever flagged, including a flagged
    /// 0.
    /// </summary>
    public void Write(TProtocol oprot) {
      TStruct struc = new TStruct("UserBaseInfoEx");
      oprot.WriteStructBegin(struc);
      // One TField instance is reused for every member; each block overwrites Name, Type and ID
      // before WriteFieldBegin, so nothing carries over from the previous field.
      TField field = new TField();
      if (__isset.__USN) {
        field.Name = "__USN";
        field.Type = TType.I32;
        field.ID = 1;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32(__USN);
        oprot.WriteFieldEnd();
      }
      if (UID != null && __isset.UID) {
        field.Name = "UID";
        field.Type = TType.String;
        field.ID = 2;
        oprot.WriteFieldBegin(field);
        oprot.WriteString(UID);
        oprot.WriteFieldEnd();
      }
      // For example, if only NickName = "abc" was assigned, field 3 is the only field written
      // between the struct header and the Stop marker.
      if (NickName != null && __isset.nickName) {
        field.Name = "nickName";
        field.Type = TType.String;
        field.ID = 3;
        oprot.WriteFieldBegin(field);
        oprot.WriteString(NickName);
        oprot.WriteFieldEnd();
      }
      if (UserType != null && __isset.userType) {
        field.Name = "userType";
        field.Type = TType.String;
        field.ID = 4;
        oprot.WriteFieldBegin(field);
        oprot.WriteString(UserType);
        oprot.WriteFieldEnd();
      }
      if (ProfileImage != null && __isset.profileImage) {
        field.Name = "profileImage";
        field.Type = TType.String;
        field.ID = 5;
        oprot.WriteFieldBegin(field);
        oprot.WriteString(ProfileImage);
        oprot.WriteFieldEnd();
      }
      if (PlatForm != null && __isset.platForm) {
        field.Name = "platForm";
        field.Type = TType.String;
        field.ID = 7;
        oprot.WriteFieldBegin(field);
        oprot.WriteString(PlatForm);
        oprot.WriteFieldEnd();
      }
      if (__isset.platformNumber) {
        field.Name = "platformNumber";
        field.Type = TType.I32;
        field.ID = 8;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32(PlatformNumber);
        oprot.WriteFieldEnd();
      }
      if (DeviceInfo != null && __isset.deviceInfo) {
        field.Name = "deviceInfo";
        field.Type = TType.String;
        field.ID = 9;
        oprot.WriteFieldBegin(field);
        oprot.WriteString(DeviceInfo);
        oprot.WriteFieldEnd();
      }
      if (PublicIP != null && __isset.publicIP) {
        field.Name = "publicIP";
        field.Type = TType.String;
        field.ID = 10;
        oprot.WriteFieldBegin(field);
        oprot.WriteString(PublicIP);
        oprot.WriteFieldEnd();
      }
      if (DeviceUniqueID != null && __isset.deviceUniqueID) {
        field.Name = "deviceUniqueID";
        field.Type = TType.String;
        field.ID = 11;
        oprot.WriteFieldBegin(field);
        oprot.WriteString(DeviceUniqueID);
        oprot.WriteFieldEnd();
      }
      // GSN is the only 64-bit member; id 13 must travel as I64 for Read's case 13 to accept it.
      if (__isset.GSN) {
        field.Name = "GSN";
        field.Type = TType.I64;
        field.ID = 13;
        oprot.WriteFieldBegin(field);
        oprot.WriteI64(GSN);
        oprot.WriteFieldEnd();
      }
      if (__isset.BypassSlotMaintenance) {
        field.Name = "BypassSlotMaintenance";
        field.Type = TType.I32;
        field.ID = 14;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32(BypassSlotMaintenance);
        oprot.WriteFieldEnd();
      }
      if (__isset.storeType) {
        field.Name = "storeType";
        field.Type = TType.I32;
        field.ID = 15;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32(StoreType);
        oprot.WriteFieldEnd();
      }
      // The Stop marker is required because Read loops until it sees one.
      oprot.WriteFieldStop();
      oprot.WriteStructEnd();
    }

    /// <summary>
    /// Ignores __isset, so an unset int shows as 0 and an unset or null string shows as nothing
    /// after its label, e.g. "UID: ,NickName: ".
    /// </summary>
    public override string ToString() {
      StringBuilder __sb = new StringBuilder("UserBaseInfoEx(");
      __sb.Append("__USN: ");
      __sb.Append(__USN);
      __sb.Append(",UID: ");
      __sb.Append(UID);
      __sb.Append(",NickName: ");
      __sb.Append(NickName);
      __sb.Append(",UserType: ");
      __sb.Append(UserType);
      __sb.Append(",ProfileImage: ");
      __sb.Append(ProfileImage);
      __sb.Append(",PlatForm: ");
      __sb.Append(PlatForm);
      __sb.Append(",PlatformNumber: ");
      __sb.Append(PlatformNumber);
      __sb.Append(",DeviceInfo: ");
      __sb.Append(DeviceInfo);
      __sb.Append(",PublicIP: ");
      __sb.Append(PublicIP);
      __sb.Append(",DeviceUniqueID: ");
      __sb.Append(DeviceUniqueID);
      __sb.Append(",GSN: ");
      __sb.Append(GSN);
      __sb.Append(",BypassSlotMaintenance: ");
      __sb.Append(BypassSlotMaintenance);
      __sb.Append(",StoreType: ");
      __sb.Append(StoreType);
      __sb.Append(")");
      return __sb.ToString();
    }

  }

}
