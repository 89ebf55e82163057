/*
 * Carries the room state sent when a user joins a room, as a Thrift struct of fifteen optional
 * fields: a 64-bit GSN, nested user, game and room structs, lists of players, observers and
 * waiters, int and bool state values, an int-to-int map and a category list. Each property setter
 * marks a matching flag in __isset. Write emits only flagged fields, and reference-typed ones only
 * when they are also non-null, so the flags rather than the values decide what goes on the wire.
 * Read fills the object through those same setters, so a decoded message writes back the known
 * fields it was read with. ToString gives a one-line dump for logs.
 */
namespace EVDALIX.ELTATEC.Room {

  [System.Serializable]
  public class Msg_RoomInfo_OnJoin : Thrift.Protocol.TBase {

    private long _roomBossGSN;

    private GameUserInfo _myInfo;

    private int _emptySeat;

    private System.Collections.Generic.List<PlayerInfo> _playerInfos;

    private System.Collections.Generic.List<ObserverInfo> _observerInfos;

    private System.Collections.Generic.List<PlayerInfo> _aWaiterInfos;

    private int _gameState;

    private int _gameStateTime;

    private GAMEINFO_base _gameInfo;

    private bool _isReconnect;

    private bool _purgeEnable;

    private int _playingPractice;

    private System.Collections.Generic.Dictionary<int, int> _nearIPs;

    private RoomInfo _roomInfo;

    private System.Collections.Generic.List<CategoryInfo> _categories;

    /// <summary>
    /// Records which fields have been assigned. A new instance starts with every flag false.
    /// Clearing a flag by hand stops Write from emitting that field but leaves its value in place.
    /// </summary>
    public Isset __isset;

    [System.Serializable]
    public struct Isset {
      public bool roomBossGSN;
      public bool myInfo;
      public bool emptySeat;
      public bool playerInfos;
      public bool observerInfos;
      public bool aWaiterInfos;
      public bool gameState;
      public bool gameStateTime;
      public bool gameInfo;
      public bool isReconnect;
      public bool purgeEnable;
      public bool playingPractice;
      public bool nearIPs;
      public bool roomInfo;
      public bool categories;
    }

    public Msg_RoomInfo_OnJoin() {
    }

    /// <summary>
    /// Each setter flags the field before storing the value, so assigning even the default (for
    /// example RoomBossGSN = 0) makes Write emit field 1 with value 0. A getter on a value field
    /// that was never set returns 0 or false, with no sign that it was absent.
    /// </summary>
    public long RoomBossGSN {
      get {
        return _roomBossGSN;
      }
      set {
        __isset.roomBossGSN = true;
        this._roomBossGSN = value;
      }
    }

    public GameUserInfo MyInfo {
      get {
        return _myInfo;
      }
      set {
        __isset.myInfo = true;
        this._myInfo = value;
      }
    }

    public int EmptySeat {
      get {
        return _emptySeat;
      }
      set {
        __isset.emptySeat = true;
        this._emptySeat = value;
      }
    }

    /// <summary>
    /// Setting a list property to null still sets its flag, but Write then leaves the field out
    /// because of its null check.
    /// </summary>
    public System.Collections.Generic.List<PlayerInfo> PlayerInfos {
      get {
        return _playerInfos;
      }
      set {
        __isset.playerInfos = true;
        this._playerInfos = value;
      }
    }

    public System.Collections.Generic.List<ObserverInfo> ObserverInfos {
      get {
        return _observerInfos;
      }
      set {
        __isset.observerInfos = true;
        this._observerInfos = value;
      }
    }

    public System.Collections.Generic.List<PlayerInfo> AWaiterInfos {
      get {
        return _aWaiterInfos;
      }
      set {
        __isset.aWaiterInfos = true;
        this._aWaiterInfos = value;
      }
    }

    public int GameState {
      get {
        return _gameState;
      }
      set {
        __isset.gameState = true;
        this._gameState = value;
      }
    }

    public int GameStateTime {
      get {
        return _gameStateTime;
      }
      set {
        __isset.gameStateTime = true;
        this._gameStateTime = value;
      }
    }

    public GAMEINFO_base GameInfo {
      get {
        return _gameInfo;
      }
      set {
        __isset.gameInfo = true;
        this._gameInfo = value;
      }
    }

    public bool IsReconnect {
      get {
        return _isReconnect;
      }
      set {
        __isset.isReconnect = true;
        this._isReconnect = value;
      }
    }

    public bool PurgeEnable {
      get {
        return _purgeEnable;
      }
      set {
        __isset.purgeEnable = true;
        this._purgeEnable = value;
      }
    }

    public int PlayingPractice {
      get {
        return _playingPractice;
      }
      set {
        __isset.playingPractice = true;
        this._playingPractice = value;
      }
    }

    public System.Collections.Generic.Dictionary<int, int> NearIPs {
      get {
        return _nearIPs;
      }
      set {
        __isset.nearIPs = true;
        this._nearIPs = value;
      }
    }

    public RoomInfo RoomInfo {
      get {
        return _roomInfo;
      }
      set {
        __isset.roomInfo = true;
        this._roomInfo = value;
      }
    }

    public System.Collections.Generic.List<CategoryInfo> Categories {
      get {
        return _categories;
      }
      set {
        __isset.categories = true;
        this._categories = value;
      }
    }

    /// <summary>
    /// Decodes one struct from iprot, field by field, until the Stop marker, dispatching on the
    /// field ID and checking the wire type. Any field with an unknown ID or a mismatched type is
    /// skipped, so peers can add or drop fields without breaking the read. Fields absent from the
    /// input keep whatever value and flag the object already had.
    /// </summary>
    public void Read(Thrift.Protocol.TProtocol iprot) {
      Thrift.Protocol.TField field;
      iprot.ReadStructBegin();
      while (true)
      {
        field = iprot.ReadFieldBegin();
        // The Stop marker ends the struct; without this break the loop would read past it into
        // whatever follows in the stream.
        if (field.Type == Thrift.Protocol.TType.Stop) { 
          break;
        }
        switch (field.ID)
        {
          case 1:
            if (field.Type == Thrift.Protocol.TType.I64) {
              RoomBossGSN = iprot.ReadI64();
            } else { 
              // A field with the right ID but the wrong type is consumed and dropped rather than
              // read, which leaves the stream positioned at the next field.
              Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 2:
            if (field.Type == Thrift.Protocol.TType.Struct) {
              MyInfo = new GameUserInfo();
              // MyInfo is assigned before its Read runs, so if the nested read throws, the flag is
              // already set and the object holds a partly filled GameUserInfo.
              MyInfo.Read(iprot);
            } else { 
              Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 3:
            if (field.Type == Thrift.Protocol.TType.I32) {
              EmptySeat = iprot.ReadI32();
            } else { 
              Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 4:
            if (field.Type == Thrift.Protocol.TType.List) {
              {
                // A fresh list replaces any earlier one, so a repeated field 4 keeps only the
                // elements of its last occurrence instead of appending.
                PlayerInfos = new System.Collections.Generic.List<PlayerInfo>();
                Thrift.Protocol.TList _list0 = iprot.ReadListBegin();
                // The element count comes from the list header. Each PlayerInfo reads itself up to
                // its own Stop marker, which leaves iprot at the next element. A count of 0 yields
                // an empty, non-null list.
                for(int _i1 = 0; _i1 < _list0.Count; ++_i1)
                {
                  PlayerInfo _elem2;
                  _elem2 = new PlayerInfo();
                  _elem2.Read(iprot);
                  PlayerInfos.Add(_elem2);
                }
                iprot.ReadListEnd();
              }
            } else { 
              Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 5:
            if (field.Type == Thrift.Protocol.TType.List) {
              {
                ObserverInfos = new System.Collections.Generic.List<ObserverInfo>();
                Thrift.Protocol.TList _list3 = iprot.ReadListBegin();
                for(int _i4 = 0; _i4 < _list3.Count; ++_i4)
                {
                  ObserverInfo _elem5;
                  _elem5 = new ObserverInfo();
                  _elem5.Read(iprot);
                  ObserverInfos.Add(_elem5);
                }
                iprot.ReadListEnd();
              }
            } else { 
              Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 6:
            if (field.Type == Thrift.Protocol.TType.List) {
              {
                AWaiterInfos = new System.Collections.Generic.List<PlayerInfo>();
                Thrift.Protocol.TList _list6 = iprot.ReadListBegin();
                for(int _i7 = 0; _i7 < _list6.Count; ++_i7)
                {
                  PlayerInfo _elem8;
                  _elem8 = new PlayerInfo();
                  _elem8.Read(iprot);
                  AWaiterInfos.Add(_elem8);
                }
                iprot.ReadListEnd();
              }
            } else { 
              Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 7:
            if (field.Type == Thrift.Protocol.TType.I32) {
              GameState = iprot.ReadI32();
            } else { 
              Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 8:
            if (field.Type == Thrift.Protocol.TType.I32) {
              GameStateTime = iprot.ReadI32();
            } else { 
              Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 9:
            if (field.Type == Thrift.Protocol.TType.Struct) {
              GameInfo = new GAMEINFO_base();
              GameInfo.Read(iprot);
            } else { 
              Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 10:
            if (field.Type == Thrift.Protocol.TType.Bool) {
              IsReconnect = iprot.ReadBool();
            } else { 
              Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 11:
            if (field.Type == Thrift.Protocol.TType.Bool) {
              PurgeEnable = iprot.ReadBool();
            } else { 
              Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 12:
            if (field.Type == Thrift.Protocol.TType.I32) {
              PlayingPractice = iprot.ReadI32();
            } else { 
              Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 13:
            if (field.Type == Thrift.Protocol.TType.Map) {
              {
                // Keys and values are read as alternating I32 pairs. The indexer assignment
                // overwrites a key repeated on the wire instead of throwing: pairs (3,1),(3,2)
                // under a header count of 2 end as one entry 3→2 with Count 1.
                NearIPs = new System.Collections.Generic.Dictionary<int, int>();
                Thrift.Protocol.TMap _map9 = iprot.ReadMapBegin();
                for( int _i10 = 0; _i10 < _map9.Count; ++_i10)
                {
                  int _key11;
                  int _val12;
                  _key11 = iprot.ReadI32();
                  _val12 = iprot.ReadI32();
                  NearIPs[_key11] = _val12;
                }
                iprot.ReadMapEnd();
              }
            } else { 
              Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          // IDs jump from 13 to 15; a field 14 on the wire falls through to the default branch and
          // is skipped.
          case 15:
            if (field.Type == Thrift.Protocol.TType.Struct) {
              RoomInfo = new RoomInfo();
              RoomInfo.Read(iprot);
            } else { 
              Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 16:
            if (field.Type == Thrift.Protocol.TType.List) {
              {
                Categories = new System.Collections.Generic.List<CategoryInfo>();
                Thrift.Protocol.TList _list13 = iprot.ReadListBegin();
                for(int _i14 = 0; _i14 < _list13.Count; ++_i14)
                {
                  CategoryInfo _elem15;
                  _elem15 = new CategoryInfo();
                  _elem15.Read(iprot);
                  Categories.Add(_elem15);
                }
                iprot.ReadListEnd();
              }
            } else { 
              Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          // Unknown IDs are skipped by their declared type, which consumes nested structs, lists
          // and maps whole.
          default: 
            Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
            break;
        }
        // ReadFieldEnd runs after every field, skipped ones included, so that begin and end calls
        // stay paired for protocols that track nesting.
        iprot.ReadFieldEnd();
      }
      iprot.ReadStructEnd();
    }

    /// <summary>
    /// Encodes the struct in ascending field ID order. Each field is emitted only when its flag is
    /// set and, for structs and collections, only when the value is also non-null. A freshly
    /// constructed message writes just the Stop marker.
    /// </summary>
    public void Write(Thrift.Protocol.TProtocol oprot) {
      Thrift.Protocol.TStruct struc = new Thrift.Protocol.TStruct("Msg_RoomInfo_OnJoin");
      oprot.WriteStructBegin(struc);
      // One TField is reused for all fields. Each block sets Name, Type and ID before
      // WriteFieldBegin, so no stale values carry over.
      Thrift.Protocol.TField field = new Thrift.Protocol.TField();
      if (__isset.roomBossGSN) {
        field.Name = "roomBossGSN";
        field.Type = Thrift.Protocol.TType.I64;
        field.ID = 1;
        oprot.WriteFieldBegin(field);
        oprot.WriteI64(RoomBossGSN);
        oprot.WriteFieldEnd();
      }
      // A flagged but null MyInfo is omitted instead of calling Write on null.
      if (MyInfo != null && __isset.myInfo) {
        field.Name = "myInfo";
        field.Type = Thrift.Protocol.TType.Struct;
        field.ID = 2;
        oprot.WriteFieldBegin(field);
        MyInfo.Write(oprot);
        oprot.WriteFieldEnd();
      }
      if (__isset.emptySeat) {
        field.Name = "emptySeat";
        field.Type = Thrift.Protocol.TType.I32;
        field.ID = 3;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32(EmptySeat);
        oprot.WriteFieldEnd();
      }
      if (PlayerInfos != null && __isset.playerInfos) {
        field.Name = "playerInfos";
        field.Type = Thrift.Protocol.TType.List;
        field.ID = 4;
        oprot.WriteFieldBegin(field);
        {
          // The list header states element type Struct and the current Count, which Read uses as
          // its loop bound, so the list must not change while it is being written.
          oprot.WriteListBegin(new Thrift.Protocol.TList(Thrift.Protocol.TType.Struct, PlayerInfos.Count));
          foreach (PlayerInfo _iter16 in PlayerInfos)
          {
            _iter16.Write(oprot);
          }
          oprot.WriteListEnd();
        }
        oprot.WriteFieldEnd();
      }
      if (ObserverInfos != null && __isset.observerInfos) {
        field.Name = "observerInfos";
        field.Type = Thrift.Protocol.TType.List;
        field.ID = 5;
        oprot.WriteFieldBegin(field);
        {
          oprot.WriteListBegin(new Thrift.Protocol.TList(Thrift.Protocol.TType.Struct, ObserverInfos.Count));
          foreach (ObserverInfo _iter17 in ObserverInfos)
          {
            _iter17.Write(oprot);
          }
          oprot.WriteListEnd();
        }
        oprot.WriteFieldEnd();
      }
      if (AWaiterInfos != null && __isset.aWaiterInfos) {
        field.Name = "aWaiterInfos";
        field.Type = Thrift.Protocol.TType.List;
        field.ID = 6;
        oprot.WriteFieldBegin(field);
        {
          oprot.WriteListBegin(new Thrift.Protocol.TList(Thrift.Protocol.TType.Struct, AWaiterInfos.Count));
          foreach (PlayerInfo _iter18 in AWaiterInfos)
          {
            _iter18.Write(oprot);
          }
          oprot.WriteListEnd();
        }
        oprot.WriteFieldEnd();
      }
      if (__isset.gameState) {
        field.Name = "gameState";
        field.Type = Thrift.Protocol.TType.I32;
        field.ID = 7;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32(GameState);
        oprot.WriteFieldEnd();
      }
      if (__isset.gameStateTime) {
        field.Name = "gameStateTime";
        field.Type = Thrift.Protocol.TType.I32;
        field.ID = 8;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32(GameStateTime);
        oprot.WriteFieldEnd();
      }
      if (GameInfo != null && __isset.gameInfo) {
        field.Name = "gameInfo";
        field.Type = Thrift.Protocol.TType.Struct;
        field.ID = 9;
        oprot.WriteFieldBegin(field);
        GameInfo.Write(oprot);
        oprot.WriteFieldEnd();
      }
      if (__isset.isReconnect) {
        field.Name = "isReconnect";
        field.Type = Thrift.Protocol.TType.Bool;
        field.ID = 10;
        oprot.WriteFieldBegin(field);
        oprot.WriteBool(IsReconnect);
        oprot.WriteFieldEnd();
      }
      if (__isset.purgeEnable) {
        field.Name = "purgeEnable";
        field.Type = Thrift.Protocol.TType.Bool;
        field.ID = 11;
        oprot.WriteFieldBegin(field);
        oprot.WriteBool(PurgeEnable);
        oprot.WriteFieldEnd();
      }
      if (__isset.playingPractice) {
        field.Name = "playingPractice";
        field.Type = Thrift.Protocol.TType.I32;
        field.ID = 12;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32(PlayingPractice);
        oprot.WriteFieldEnd();
      }
      if (NearIPs != null && __isset.nearIPs) {
        field.Name = "nearIPs";
        field.Type = Thrift.Protocol.TType.Map;
        field.ID = 13;
        oprot.WriteFieldBegin(field);
        {
          oprot.WriteMapBegin(new Thrift.Protocol.TMap(Thrift.Protocol.TType.I32, Thrift.Protocol.TType.I32, NearIPs.Count));
          // Keys and values are written as I32 pairs in the dictionary's enumeration order. The
          // header count equals NearIPs.Count, and each key appears once.
          foreach (int _iter19 in NearIPs.Keys)
          {
            oprot.WriteI32(_iter19);
            oprot.WriteI32(NearIPs[_iter19]);
          }
          oprot.WriteMapEnd();
        }
        oprot.WriteFieldEnd();
      }
      if (this.RoomInfo != null && __isset.roomInfo) {
        field.Name = "roomInfo";
        field.Type = Thrift.Protocol.TType.Struct;
        field.ID = 15;
        oprot.WriteFieldBegin(field);
        this.RoomInfo.Write(oprot);
        oprot.WriteFieldEnd();
      }
      if (Categories != null && __isset.categories) {
        field.Name = "categories";
        field.Type = Thrift.Protocol.TType.List;
        field.ID = 16;
        oprot.WriteFieldBegin(field);
        {
          oprot.WriteListBegin(new Thrift.Protocol.TList(Thrift.Protocol.TType.Struct, Categories.Count));
          foreach (CategoryInfo _iter20 in Categories)
          {
            _iter20.Write(oprot);
          }
          oprot.WriteListEnd();
        }
        oprot.WriteFieldEnd();
      }
      // The Stop marker must come before WriteStructEnd, because it is what ends the reader's
      // field loop.
      oprot.WriteFieldStop();
      oprot.WriteStructEnd();
    }

    /// <summary>
    /// Builds a single-line summary of every field whether or not its flag is set, so unset value
    /// fields show as 0 or False. Nested structs use their own ToString, or &lt;null&gt;.
    /// </summary>
    public override string ToString() {
      System.Text.StringBuilder __sb = new System.Text.StringBuilder("Msg_RoomInfo_OnJoin(");
      __sb.Append("RoomBossGSN: ");
      __sb.Append(RoomBossGSN);
      __sb.Append(",MyInfo: ");
      __sb.Append(MyInfo== null ? "<null>" : MyInfo.ToString());
      __sb.Append(",EmptySeat: ");
      __sb.Append(EmptySeat);
      __sb.Append(",PlayerInfos: ");
      // Lists and the map go through StringBuilder.Append(object), which prints the collection's
      // own ToString (its type name, not its elements) and appends nothing when the collection is
      // null.
      __sb.Append(PlayerInfos);
      __sb.Append(",ObserverInfos: ");
      __sb.Append(ObserverInfos);
      __sb.Append(",AWaiterInfos: ");
      __sb.Append(AWaiterInfos);
      __sb.Append(",GameState: ");
      __sb.Append(GameState);
      __sb.Append(",GameStateTime: ");
      __sb.Append(GameStateTime);
      __sb.Append(",GameInfo: ");
      __sb.Append(GameInfo== null ? "<null>" : GameInfo.ToString());
      __sb.Append(",IsReconnect: ");
      __sb.Append(IsReconnect);
      __sb.Append(",PurgeEnable: ");
      __sb.Append(PurgeEnable);
      __sb.Append(",PlayingPractice: ");
      __sb.Append(PlayingPractice);
      __sb.Append(",NearIPs: ");
      __sb.Append(NearIPs);
      __sb.Append(",RoomInfo: ");
      __sb.Append(this.RoomInfo== null ? "<null>" : this.RoomInfo.ToString());
      __sb.Append(",Categories: ");
      __sb.Append(Categories);
      __sb.Append(")");
      return __sb.ToString();
    }

  }

}
