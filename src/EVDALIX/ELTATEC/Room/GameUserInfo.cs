/*
 * Carries a user record of identifiers, strings, 64-bit amounts, int counters, bool flags and a
 * nested UserLevelInfo, and moves it across an Apache Thrift protocol. Every property setter
 * raises a matching flag in the public __isset struct, and that struct is the state the other
 * members share. Read fills properties through those setters, so each field accepted from the
 * stream is both stored and flagged. Write emits only flagged fields, and for strings and the
 * nested struct only non-null ones. ToString ignores the flags and prints every property, and no
 * call order is enforced beyond that: Write reflects whatever was set since construction, by Read
 * or by callers.
 */
namespace EVDALIX.ELTATEC.Room
{
    /// <summary>
    /// Marks the type for .NET runtime serialization; the nested Isset struct carries the same
    /// attribute, so the presence flags travel together with the values when an instance is
    /// serialized that way.
    /// </summary>
    [System.Serializable]
    public class GameUserInfo : Thrift.Protocol.TBase
    {
        /// <summary>
        /// Backing store for field ID 1; like every backing field here, the getter returns it
        /// directly and it changes only through the setter, which also raises the matching flag.
        /// </summary>
        private int ___USN;

        /// <summary>
        /// Exposed on the wire as field ID 1 with type I32; the getter never consults or changes
        /// the flag.
        /// </summary>
        public int __USN
        {
            get
            {
                return ___USN;
            }
            set
            {
                // The flag is raised before the value is stored, and nothing in this class lowers
                // it again, so once set the field stays in every later Write unless other code
                // clears __isset directly.
                __isset.__USN = true;
                this.___USN = value;
            }
        }

        /// <summary>
        /// Field ID 2, carried as a Thrift I64.
        /// </summary>
        private long _GSN;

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

        /// <summary>
        /// A null string may be assigned here; the flag still goes up, but Write also requires a
        /// non-null value, so UID = null leaves field 3 out of the output.
        /// </summary>
        private string _UID;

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

        private string _nickName;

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

        private string _userType;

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

        private string _profileImage;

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

        private string _platform;

        public string Platform
        {
            get
            {
                return _platform;
            }
            set
            {
                __isset.platform = true;
                this._platform = value;
            }
        }

        /// <summary>
        /// Field ID 8, carried as I32; the class applies no range check, so any int value is
        /// written as given.
        /// </summary>
        private int _platformNumber;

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

        private string _deviceInfo;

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

        /// <summary>
        /// Held as a plain string; this class does no address parsing or validation on it.
        /// </summary>
        private string _publicIP;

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

        private string _deviceUniqueID;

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

        /// <summary>
        /// Field ID 12, written as I64; there is no sign or range check, so negative amounts pass
        /// through Read and Write unchanged.
        /// </summary>
        private long _money;

        public long Money
        {
            get
            {
                return _money;
            }
            set
            {
                __isset.money = true;
                this._money = value;
            }
        }

        private long _fMoney;

        public long FMoney
        {
            get
            {
                return _fMoney;
            }
            set
            {
                __isset.fMoney = true;
                this._fMoney = value;
            }
        }

        private long _fGameMoney;

        public long FGameMoney
        {
            get
            {
                return _fGameMoney;
            }
            set
            {
                __isset.fGameMoney = true;
                this._fGameMoney = value;
            }
        }

        private long _changeGamePlayMoney;

        public long ChangeGamePlayMoney
        {
            get
            {
                return _changeGamePlayMoney;
            }
            set
            {
                __isset.changeGamePlayMoney = true;
                this._changeGamePlayMoney = value;
            }
        }

        private long _safeMoney;

        public long SafeMoney
        {
            get
            {
                return _safeMoney;
            }
            set
            {
                __isset.safeMoney = true;
                this._safeMoney = value;
            }
        }

        private long _extMoney;

        public long ExtMoney
        {
            get
            {
                return _extMoney;
            }
            set
            {
                __isset.extMoney = true;
                this._extMoney = value;
            }
        }

        /// <summary>
        /// The long fields whose names end in Date are stored as plain 64-bit numbers; this class
        /// performs no time conversion on them.
        /// </summary>
        private long _extMoneyEndDate;

        public long ExtMoneyEndDate
        {
            get
            {
                return _extMoneyEndDate;
            }
            set
            {
                __isset.extMoneyEndDate = true;
                this._extMoneyEndDate = value;
            }
        }

        private long _maxSubMoney;

        public long MaxSubMoney
        {
            get
            {
                return _maxSubMoney;
            }
            set
            {
                __isset.maxSubMoney = true;
                this._maxSubMoney = value;
            }
        }

        private long _maxSubMoneyDate;

        public long MaxSubMoneyDate
        {
            get
            {
                return _maxSubMoneyDate;
            }
            set
            {
                __isset.maxSubMoneyDate = true;
                this._maxSubMoneyDate = value;
            }
        }

        private long _maxSafeSubMoney;

        public long MaxSafeSubMoney
        {
            get
            {
                return _maxSafeSubMoney;
            }
            set
            {
                __isset.maxSafeSubMoney = true;
                this._maxSafeSubMoney = value;
            }
        }

        private long _maxSafeSubMoneyDate;

        public long MaxSafeSubMoneyDate
        {
            get
            {
                return _maxSafeSubMoneyDate;
            }
            set
            {
                __isset.maxSafeSubMoneyDate = true;
                this._maxSafeSubMoneyDate = value;
            }
        }

        /// <summary>
        /// Int counters such as this one (ID 35) are carried as I32 and copied as given, with no
        /// bounds applied.
        /// </summary>
        private int _disCnt;

        public int DisCnt
        {
            get
            {
                return _disCnt;
            }
            set
            {
                __isset.disCnt = true;
                this._disCnt = value;
            }
        }

        private int _playTotalCnt;

        public int PlayTotalCnt
        {
            get
            {
                return _playTotalCnt;
            }
            set
            {
                __isset.playTotalCnt = true;
                this._playTotalCnt = value;
            }
        }

        private int _fPlayTotalCnt;

        public int FPlayTotalCnt
        {
            get
            {
                return _fPlayTotalCnt;
            }
            set
            {
                __isset.fPlayTotalCnt = true;
                this._fPlayTotalCnt = value;
            }
        }

        /// <summary>
        /// Boolean fields follow the same rule as numbers: assigning false still flags the field,
        /// so Write emits an explicit false. Example: IsPause = false on a new instance makes Write
        /// produce field 77 with value false rather than omitting it.
        /// </summary>
        private bool _isPause;

        public bool IsPause
        {
            get
            {
                return _isPause;
            }
            set
            {
                __isset.isPause = true;
                this._isPause = value;
            }
        }

        private bool _isDisconnect;

        public bool IsDisconnect
        {
            get
            {
                return _isDisconnect;
            }
            set
            {
                __isset.isDisconnect = true;
                this._isDisconnect = value;
            }
        }

        private bool _isReconnect;

        public bool IsReconnect
        {
            get
            {
                return _isReconnect;
            }
            set
            {
                __isset.isReconnect = true;
                this._isReconnect = value;
            }
        }

        private bool _isSkipNearIP;

        public bool IsSkipNearIP
        {
            get
            {
                return _isSkipNearIP;
            }
            set
            {
                __isset.isSkipNearIP = true;
                this._isSkipNearIP = value;
            }
        }

        private bool _isBot;

        public bool IsBot
        {
            get
            {
                return _isBot;
            }
            set
            {
                __isset.isBot = true;
                this._isBot = value;
            }
        }

        /// <summary>
        /// Field ID 82, the last plain value before the nested struct, carried as I64.
        /// </summary>
        private long _accuseDate;

        public long AccuseDate
        {
            get
            {
                return _accuseDate;
            }
            set
            {
                __isset.accuseDate = true;
                this._accuseDate = value;
            }
        }

        /// <summary>
        /// Field ID 99; the property stores the reference it is given, so later changes made
        /// through that same reference are seen by Write and ToString.
        /// </summary>
        private EVDALIX.ELTATEC.Room.UserLevelInfo _LevelInfo;

        public EVDALIX.ELTATEC.Room.UserLevelInfo LevelInfo
        {
            get
            {
                return _LevelInfo;
            }
            set
            {
                __isset.LevelInfo = true;
                this._LevelInfo = value;
            }
        }


        /// <summary>
        /// Public presence flags, one per property; being a public struct field, callers can read
        /// or reset single flags directly, and assigning the whole struct copies all flags at once.
        /// </summary>
        public Isset __isset;
        /// <summary>
        /// Each bool starts false in a new instance, which is why a freshly constructed object
        /// writes only the struct header and the Stop marker until a property is set or Read runs.
        /// </summary>
        [System.Serializable]
        public struct Isset
        {
            public bool __USN;
            public bool GSN;
            public bool UID;
            public bool nickName;
            public bool userType;
            public bool profileImage;
            public bool platform;
            public bool platformNumber;
            public bool deviceInfo;
            public bool publicIP;
            public bool deviceUniqueID;
            public bool money;
            public bool fMoney;
            public bool fGameMoney;
            public bool changeGamePlayMoney;
            public bool safeMoney;
            public bool extMoney;
            public bool extMoneyEndDate;
            public bool maxSubMoney;
            public bool maxSubMoneyDate;
            public bool maxSafeSubMoney;
            public bool maxSafeSubMoneyDate;
            public bool disCnt;
            public bool playTotalCnt;
            public bool fPlayTotalCnt;
            public bool isPause;
            public bool isDisconnect;
            public bool isReconnect;
            public bool isSkipNearIP;
            public bool isBot;
            public bool accuseDate;
            public bool LevelInfo;
        }

        /// <summary>
        /// Leaves every value at its default (0, false or null) and every flag false; nothing is
        /// initialised here.
        /// </summary>
        public GameUserInfo()
        {
        }

        /// <summary>
        /// Consumes one struct from iprot, looping over field headers until the Stop marker. A
        /// recognised ID is accepted only when its wire type matches the expected one, otherwise
        /// its value is skipped. Values go through the property setters, so flags are raised for
        /// exactly the fields accepted. Existing values are not cleared first: a field absent from
        /// the stream keeps whatever value and flag the instance already had, so reading into a
        /// used instance keeps old fields the new stream omits.
        /// </summary>
        public void Read (Thrift.Protocol.TProtocol iprot)
        {
            Thrift.Protocol.TField field;
            // Paired with ReadStructEnd after the loop, matching the WriteStructBegin and
            // WriteStructEnd pair that Write emits.
            iprot.ReadStructBegin();
            while (true)
            {
                // Each iteration reads one field header; its ID selects the case below and its
                // Type decides whether the value can be read or must be skipped.
                field = iprot.ReadFieldBegin();
                // The Stop header ends the struct; Write produces it through WriteFieldStop, so
                // the loop exits once every written field has been consumed.
                if (field.Type == Thrift.Protocol.TType.Stop) { 
                    break;
                }
                // Field IDs, not names, select the target property, so renaming a property leaves
                // the wire format alone while changing a case number does not.
                switch (field.ID)
                {
                    case 1:
                        // Type check before reading: a field 1 sent with another wire type, for
                        // example I64, is skipped, and __USN keeps its earlier value and flag.
                        if (field.Type == Thrift.Protocol.TType.I32) {
                            __USN = iprot.ReadI32();
                        } else { 
                            // Skip consumes the whole value of the given type, leaving the stream
                            // positioned at the next field header so later fields still decode.
                            Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
                        }
                        break;
                    case 2:
                        if (field.Type == Thrift.Protocol.TType.I64) {
                            GSN = iprot.ReadI64();
                        } else { 
                            Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
                        }
                        break;
                    case 3:
                        if (field.Type == Thrift.Protocol.TType.String) {
                            UID = iprot.ReadString();
                        } else { 
                            Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
                        }
                        break;
                    case 4:
                        if (field.Type == Thrift.Protocol.TType.String) {
                            NickName = iprot.ReadString();
                        } else { 
                            Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
                        }
                        break;
                    case 5:
                        if (field.Type == Thrift.Protocol.TType.String) {
                            UserType = iprot.ReadString();
                        } else { 
                            Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
                        }
                        break;
                    case 6:
                        if (field.Type == Thrift.Protocol.TType.String) {
                            ProfileImage = iprot.ReadString();
                        } else { 
                            Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
                        }
                        break;
                    case 7:
                        if (field.Type == Thrift.Protocol.TType.String) {
                            Platform = iprot.ReadString();
                        } else { 
                            Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
                        }
                        break;
                    case 8:
                        if (field.Type == Thrift.Protocol.TType.I32) {
                            PlatformNumber = iprot.ReadI32();
                        } else { 
                            Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
                        }
                        break;
                    case 9:
                        if (field.Type == Thrift.Protocol.TType.String) {
                            DeviceInfo = iprot.ReadString();
                        } else { 
                            Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
                        }
                        break;
                    case 10:
                        if (field.Type == Thrift.Protocol.TType.String) {
                            PublicIP = iprot.ReadString();
                        } else { 
                            Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
                        }
                        break;
                    case 11:
                        if (field.Type == Thrift.Protocol.TType.String) {
                            DeviceUniqueID = iprot.ReadString();
                        } else { 
                            Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
                        }
                        break;
                    case 12:
                        if (field.Type == Thrift.Protocol.TType.I64) {
                            Money = iprot.ReadI64();
                        } else { 
                            Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
                        }
                        break;
                    case 13:
                        if (field.Type == Thrift.Protocol.TType.I64) {
                            FMoney = iprot.ReadI64();
                        } else { 
                            Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
                        }
                        break;
                    case 14:
                        if (field.Type == Thrift.Protocol.TType.I64) {
                            FGameMoney = iprot.ReadI64();
                        } else { 
                            Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
                        }
                        break;
                    case 15:
                        if (field.Type == Thrift.Protocol.TType.I64) {
                            ChangeGamePlayMoney = iprot.ReadI64();
                        } else { 
                            Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
                        }
                        break;
                    case 16:
                        if (field.Type == Thrift.Protocol.TType.I64) {
                            SafeMoney = iprot.ReadI64();
                        } else { 
                            Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
                        }
                        break;
                    // IDs jump from 16 to 28 here; IDs 17 to 27 have no case, fall to default and
                    // are skipped.
                    case 28:
                        if (field.Type == Thrift.Protocol.TType.I64) {
                            ExtMoney = iprot.ReadI64();
                        } else { 
                            Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
                        }
                        break;
                    case 29:
                        if (field.Type == Thrift.Protocol.TType.I64) {
                            ExtMoneyEndDate = iprot.ReadI64();
                        } else { 
                            Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
                        }
                        break;
                    case 30:
                        if (field.Type == Thrift.Protocol.TType.I64) {
                            MaxSubMoney = iprot.ReadI64();
                        } else { 
                            Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
                        }
                        break;
                    case 31:
                        if (field.Type == Thrift.Protocol.TType.I64) {
                            MaxSubMoneyDate = iprot.ReadI64();
                        } else { 
                            Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
                        }
                        break;
                    case 32:
                        if (field.Type == Thrift.Protocol.TType.I64) {
                            MaxSafeSubMoney = iprot.ReadI64();
                        } else { 
                            Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
                        }
                        break;
                    case 33:
                        if (field.Type == Thrift.Protocol.TType.I64) {
                            MaxSafeSubMoneyDate = iprot.ReadI64();
                        } else { 
                            Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
                        }
                        break;
                    // IDs 34 and 36 have no case on either side of this one and are skipped by
                    // default.
                    case 35:
                        if (field.Type == Thrift.Protocol.TType.I32) {
                            DisCnt = iprot.ReadI32();
                        } else { 
                            Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
                        }
                        break;
                    case 37:
                        if (field.Type == Thrift.Protocol.TType.I32) {
                            PlayTotalCnt = iprot.ReadI32();
                        } else { 
                            Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
                        }
                        break;
                    case 38:
                        if (field.Type == Thrift.Protocol.TType.I32) {
                            FPlayTotalCnt = iprot.ReadI32();
                        } else { 
                            Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
                        }
                        break;
                    // IDs 39 to 76 have no case and are skipped; fields 77 to 81 are accepted only
                    // with the Bool wire type.
                    case 77:
                        if (field.Type == Thrift.Protocol.TType.Bool) {
                            IsPause = iprot.ReadBool();
                        } else { 
                            Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
                        }
                        break;
                    case 78:
                        if (field.Type == Thrift.Protocol.TType.Bool) {
                            IsDisconnect = iprot.ReadBool();
                        } else { 
                            Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
                        }
                        break;
                    case 79:
                        if (field.Type == Thrift.Protocol.TType.Bool) {
                            IsReconnect = iprot.ReadBool();
                        } else { 
                            Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
                        }
                        break;
                    case 80:
                        if (field.Type == Thrift.Protocol.TType.Bool) {
                            IsSkipNearIP = iprot.ReadBool();
                        } else { 
                            Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
                        }
                        break;
                    case 81:
                        if (field.Type == Thrift.Protocol.TType.Bool) {
                            IsBot = iprot.ReadBool();
                        } else { 
                            Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
                        }
                        break;
                    case 82:
                        if (field.Type == Thrift.Protocol.TType.I64) {
                            AccuseDate = iprot.ReadI64();
                        } else { 
                            Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
                        }
                        break;
                    // Field 99 is the only nested struct and needs the Struct wire type; any other
                    // type for this ID is skipped.
                    case 99:
                        if (field.Type == Thrift.Protocol.TType.Struct) {
                            // A fresh UserLevelInfo is assigned for each occurrence, so an
                            // instance held from before this Read is not touched; the setter
                            // raises the flag before the nested Read runs, so if that Read throws,
                            // LevelInfo is left set to the partly read object.
                            LevelInfo = new EVDALIX.ELTATEC.Room.UserLevelInfo();
                            LevelInfo.Read(iprot);
                        } else { 
                            Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
                        }
                        break;
                    // Any ID without a case is skipped rather than rejected, so extra fields in
                    // the stream do not stop decoding of the rest.
                    default: 
                        Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
                        break;
                }
                // Called after every field, read or skipped, to close the header opened by
                // ReadFieldBegin.
                iprot.ReadFieldEnd();
            }
            iprot.ReadStructEnd();
        }

        /// <summary>
        /// Writes the struct header, then every flagged field in ascending ID order, then the Stop
        /// marker and the struct end. Example: on a new instance with Money = 500 and NickName =
        /// "a", the output holds field 4 as a string and field 12 as I64 500, followed by Stop; all
        /// other fields are left out.
        /// </summary>
        public void Write(Thrift.Protocol.TProtocol oprot) {
            Thrift.Protocol.TStruct struc = new Thrift.Protocol.TStruct("GameUserInfo");
            oprot.WriteStructBegin(struc);
            // One TField instance is reused for every field: its Name, Type and ID are overwritten
            // before each WriteFieldBegin call.
            Thrift.Protocol.TField field = new Thrift.Protocol.TField();
            // Int, long and bool fields are gated only by their flag, so a flagged 0 or false is
            // still written.
            if (__isset.__USN) {
                field.Name = "__USN";
                field.Type = Thrift.Protocol.TType.I32;
                field.ID = 1;
                oprot.WriteFieldBegin(field);
                oprot.WriteI32(__USN);
                oprot.WriteFieldEnd();
            }
            if (__isset.GSN) {
                field.Name = "GSN";
                field.Type = Thrift.Protocol.TType.I64;
                field.ID = 2;
                oprot.WriteFieldBegin(field);
                oprot.WriteI64(GSN);
                oprot.WriteFieldEnd();
            }
            // String fields need both a non-null value and the flag; a flagged null is left out
            // instead of reaching WriteString.
            if (UID != null && __isset.UID) {
                field.Name = "UID";
                field.Type = Thrift.Protocol.TType.String;
                field.ID = 3;
                oprot.WriteFieldBegin(field);
                oprot.WriteString(UID);
                oprot.WriteFieldEnd();
            }
            if (NickName != null && __isset.nickName) {
                // Names passed to the protocol follow the Isset member spelling (nickName), not
                // the property spelling (NickName); Read here matches on ID only, so these names
                // play no part in decoding.
                field.Name = "nickName";
                field.Type = Thrift.Protocol.TType.String;
                field.ID = 4;
                oprot.WriteFieldBegin(field);
                oprot.WriteString(NickName);
                oprot.WriteFieldEnd();
            }
            if (UserType != null && __isset.userType) {
                field.Name = "userType";
                field.Type = Thrift.Protocol.TType.String;
                field.ID = 5;
                oprot.WriteFieldBegin(field);
                oprot.WriteString(UserType);
                oprot.WriteFieldEnd();
            }
            if (ProfileImage != null && __isset.profileImage) {
                field.Name = "profileImage";
                field.Type = Thrift.Protocol.TType.String;
                field.ID = 6;
                oprot.WriteFieldBegin(field);
                oprot.WriteString(ProfileImage);
                oprot.WriteFieldEnd();
            }
            if (Platform != null && __isset.platform) {
                field.Name = "platform";
                field.Type = Thrift.Protocol.TType.String;
                field.ID = 7;
                oprot.WriteFieldBegin(field);
                oprot.WriteString(Platform);
                oprot.WriteFieldEnd();
            }
            if (__isset.platformNumber) {
                field.Name = "platformNumber";
                field.Type = Thrift.Protocol.TType.I32;
                field.ID = 8;
                oprot.WriteFieldBegin(field);
                oprot.WriteI32(PlatformNumber);
                oprot.WriteFieldEnd();
            }
            if (DeviceInfo != null && __isset.deviceInfo) {
                field.Name = "deviceInfo";
                field.Type = Thrift.Protocol.TType.String;
                field.ID = 9;
                oprot.WriteFieldBegin(field);
                oprot.WriteString(DeviceInfo);
                oprot.WriteFieldEnd();
            }
            if (PublicIP != null && __isset.publicIP) {
                field.Name = "publicIP";
                field.Type = Thrift.Protocol.TType.String;
                field.ID = 10;
                oprot.WriteFieldBegin(field);
                oprot.WriteString(PublicIP);
                oprot.WriteFieldEnd();
            }
            if (DeviceUniqueID != null && __isset.deviceUniqueID) {
                field.Name = "deviceUniqueID";
                field.Type = Thrift.Protocol.TType.String;
                field.ID = 11;
                oprot.WriteFieldBegin(field);
                oprot.WriteString(DeviceUniqueID);
                oprot.WriteFieldEnd();
            }
            if (__isset.money) {
                field.Name = "money";
                field.Type = Thrift.Protocol.TType.I64;
                field.ID = 12;
                oprot.WriteFieldBegin(field);
                oprot.WriteI64(Money);
                oprot.WriteFieldEnd();
            }
            if (__isset.fMoney) {
                field.Name = "fMoney";
                field.Type = Thrift.Protocol.TType.I64;
                field.ID = 13;
                oprot.WriteFieldBegin(field);
                oprot.WriteI64(FMoney);
                oprot.WriteFieldEnd();
            }
            if (__isset.fGameMoney) {
                field.Name = "fGameMoney";
                field.Type = Thrift.Protocol.TType.I64;
                field.ID = 14;
                oprot.WriteFieldBegin(field);
                oprot.WriteI64(FGameMoney);
                oprot.WriteFieldEnd();
            }
            if (__isset.changeGamePlayMoney) {
                field.Name = "changeGamePlayMoney";
                field.Type = Thrift.Protocol.TType.I64;
                field.ID = 15;
                oprot.WriteFieldBegin(field);
                oprot.WriteI64(ChangeGamePlayMoney);
                oprot.WriteFieldEnd();
            }
            if (__isset.safeMoney) {
                field.Name = "safeMoney";
                field.Type = Thrift.Protocol.TType.I64;
                field.ID = 16;
                oprot.WriteFieldBegin(field);
                oprot.WriteI64(SafeMoney);
                oprot.WriteFieldEnd();
            }
            if (__isset.extMoney) {
                field.Name = "extMoney";
                field.Type = Thrift.Protocol.TType.I64;
                field.ID = 28;
                oprot.WriteFieldBegin(field);
                oprot.WriteI64(ExtMoney);
                oprot.WriteFieldEnd();
            }
            if (__isset.extMoneyEndDate) {
                field.Name = "extMoneyEndDate";
                field.Type = Thrift.Protocol.TType.I64;
                field.ID = 29;
                oprot.WriteFieldBegin(field);
                oprot.WriteI64(ExtMoneyEndDate);
                oprot.WriteFieldEnd();
            }
            if (__isset.maxSubMoney) {
                field.Name = "maxSubMoney";
                field.Type = Thrift.Protocol.TType.I64;
                field.ID = 30;
                oprot.WriteFieldBegin(field);
                oprot.WriteI64(MaxSubMoney);
                oprot.WriteFieldEnd();
            }
            if (__isset.maxSubMoneyDate) {
                field.Name = "maxSubMoneyDate";
                field.Type = Thrift.Protocol.TType.I64;
                field.ID = 31;
                oprot.WriteFieldBegin(field);
                oprot.WriteI64(MaxSubMoneyDate);
                oprot.WriteFieldEnd();
            }
            if (__isset.maxSafeSubMoney) {
                field.Name = "maxSafeSubMoney";
                field.Type = Thrift.Protocol.TType.I64;
                field.ID = 32;
                oprot.WriteFieldBegin(field);
                oprot.WriteI64(MaxSafeSubMoney);
                oprot.WriteFieldEnd();
            }
            if (__isset.maxSafeSubMoneyDate) {
                field.Name = "maxSafeSubMoneyDate";
                field.Type = Thrift.Protocol.TType.I64;
                field.ID = 33;
                oprot.WriteFieldBegin(field);
                oprot.WriteI64(MaxSafeSubMoneyDate);
                oprot.WriteFieldEnd();
            }
            if (__isset.disCnt) {
                field.Name = "disCnt";
                field.Type = Thrift.Protocol.TType.I32;
                field.ID = 35;
                oprot.WriteFieldBegin(field);
                oprot.WriteI32(DisCnt);
                oprot.WriteFieldEnd();
            }
            if (__isset.playTotalCnt) {
                field.Name = "playTotalCnt";
                field.Type = Thrift.Protocol.TType.I32;
                field.ID = 37;
                oprot.WriteFieldBegin(field);
                oprot.WriteI32(PlayTotalCnt);
                oprot.WriteFieldEnd();
            }
            if (__isset.fPlayTotalCnt) {
                field.Name = "fPlayTotalCnt";
                field.Type = Thrift.Protocol.TType.I32;
                field.ID = 38;
                oprot.WriteFieldBegin(field);
                oprot.WriteI32(FPlayTotalCnt);
                oprot.WriteFieldEnd();
            }
            if (__isset.isPause) {
                field.Name = "isPause";
                field.Type = Thrift.Protocol.TType.Bool;
                field.ID = 77;
                oprot.WriteFieldBegin(field);
                oprot.WriteBool(IsPause);
                oprot.WriteFieldEnd();
            }
            if (__isset.isDisconnect) {
                field.Name = "isDisconnect";
                field.Type = Thrift.Protocol.TType.Bool;
                field.ID = 78;
                oprot.WriteFieldBegin(field);
                oprot.WriteBool(IsDisconnect);
                oprot.WriteFieldEnd();
            }
            if (__isset.isReconnect) {
                field.Name = "isReconnect";
                field.Type = Thrift.Protocol.TType.Bool;
                field.ID = 79;
                oprot.WriteFieldBegin(field);
                oprot.WriteBool(IsReconnect);
                oprot.WriteFieldEnd();
            }
            if (__isset.isSkipNearIP) {
                field.Name = "isSkipNearIP";
                field.Type = Thrift.Protocol.TType.Bool;
                field.ID = 80;
                oprot.WriteFieldBegin(field);
                oprot.WriteBool(IsSkipNearIP);
                oprot.WriteFieldEnd();
            }
            if (__isset.isBot) {
                field.Name = "isBot";
                field.Type = Thrift.Protocol.TType.Bool;
                field.ID = 81;
                oprot.WriteFieldBegin(field);
                oprot.WriteBool(IsBot);
                oprot.WriteFieldEnd();
            }
            if (__isset.accuseDate) {
                field.Name = "accuseDate";
                field.Type = Thrift.Protocol.TType.I64;
                field.ID = 82;
                oprot.WriteFieldBegin(field);
                oprot.WriteI64(AccuseDate);
                oprot.WriteFieldEnd();
            }
            // The nested struct is written only when non-null and flagged; its own Write supplies
            // the inner content between this header and WriteFieldEnd.
            if (LevelInfo != null && __isset.LevelInfo) {
                field.Name = "LevelInfo";
                field.Type = Thrift.Protocol.TType.Struct;
                field.ID = 99;
                oprot.WriteFieldBegin(field);
                LevelInfo.Write(oprot);
                oprot.WriteFieldEnd();
            }
            // The Stop marker is what ends Read's loop; without it a reader would take the bytes
            // that follow as another field header.
            oprot.WriteFieldStop();
            oprot.WriteStructEnd();
        }

        /// <summary>
        /// Builds a one-line text dump of all properties in declaration order, ignoring __isset, so
        /// unset values appear as their defaults. Example: a new instance starts
        /// GameUserInfo(__USN: 0,GSN: 0,UID: , with zeros and empty text throughout.
        /// </summary>
        public override string ToString() {
            System.Text.StringBuilder __sb = new System.Text.StringBuilder("GameUserInfo(");
            __sb.Append("__USN: ");
            __sb.Append(__USN);
            __sb.Append(",GSN: ");
            __sb.Append(GSN);
            __sb.Append(",UID: ");
            __sb.Append(UID);
            __sb.Append(",NickName: ");
            __sb.Append(NickName);
            __sb.Append(",UserType: ");
            __sb.Append(UserType);
            __sb.Append(",ProfileImage: ");
            __sb.Append(ProfileImage);
            __sb.Append(",Platform: ");
            __sb.Append(Platform);
            __sb.Append(",PlatformNumber: ");
            __sb.Append(PlatformNumber);
            __sb.Append(",DeviceInfo: ");
            __sb.Append(DeviceInfo);
            __sb.Append(",PublicIP: ");
            __sb.Append(PublicIP);
            __sb.Append(",DeviceUniqueID: ");
            __sb.Append(DeviceUniqueID);
            __sb.Append(",Money: ");
            __sb.Append(Money);
            __sb.Append(",FMoney: ");
            __sb.Append(FMoney);
            __sb.Append(",FGameMoney: ");
            __sb.Append(FGameMoney);
            __sb.Append(",ChangeGamePlayMoney: ");
            __sb.Append(ChangeGamePlayMoney);
            __sb.Append(",SafeMoney: ");
            __sb.Append(SafeMoney);
            __sb.Append(",ExtMoney: ");
            __sb.Append(ExtMoney);
            __sb.Append(",ExtMoneyEndDate: ");
            __sb.Append(ExtMoneyEndDate);
            __sb.Append(",MaxSubMoney: ");
            __sb.Append(MaxSubMoney);
            __sb.Append(",MaxSubMoneyDate: ");
            __sb.Append(MaxSubMoneyDate);
            __sb.Append(",MaxSafeSubMoney: ");
            __sb.Append(MaxSafeSubMoney);
            __sb.Append(",MaxSafeSubMoneyDate: ");
            __sb.Append(MaxSafeSubMoneyDate);
            __sb.Append(",DisCnt: ");
            __sb.Append(DisCnt);
            __sb.Append(",PlayTotalCnt: ");
            __sb.Append(PlayTotalCnt);
            __sb.Append(",FPlayTotalCnt: ");
            __sb.Append(FPlayTotalCnt);
            __sb.Append(",IsPause: ");
            // Bool values are appended through StringBuilder, which renders them as True or False.
            __sb.Append(IsPause);
            __sb.Append(",IsDisconnect: ");
            __sb.Append(IsDisconnect);
            __sb.Append(",IsReconnect: ");
            __sb.Append(IsReconnect);
            __sb.Append(",IsSkipNearIP: ");
            __sb.Append(IsSkipNearIP);
            __sb.Append(",IsBot: ");
            __sb.Append(IsBot);
            __sb.Append(",AccuseDate: ");
            __sb.Append(AccuseDate);
            __sb.Append(",LevelInfo: ");
            // Only LevelInfo gets an explicit <null> marker; a null string property prints nothing
            // after its label, since StringBuilder.Append with a null string adds no text.
            __sb.Append(LevelInfo== null ? "<null>" : LevelInfo.ToString());
            __sb.Append(")");
            return __sb.ToString();
        }
    }
}
