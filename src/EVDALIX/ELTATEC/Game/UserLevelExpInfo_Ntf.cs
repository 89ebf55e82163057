/**
 * Thrift message of the game protocol (sync TBinaryProtocol struct).
 * Field ids are this project's own; the stand-in server uses this class, so both sides agree.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Thrift.Protocol;

namespace EVDALIX.ELTATEC.Game
{
  /// <summary>
  /// Experience after a spin; on a level-up also the new level, its reward and unlocked machines.
  /// </summary>
  [Serializable]
  public partial class UserLevelExpInfo_Ntf : TBase
  {
    /// <summary>
    /// Number fields default to 0, the bool to false and the list to null. Only flagged fields go
    /// on the wire.
    /// </summary>
    private long _exp;
    private int _level;
    private int _maxLevel;
    private long _minExp;
    private long _maxExp;
    private bool _levelUpYN;
    private long _reward;
    private List<string> _unlockedSlots;

    public long Exp
    {
      get
      {
        return _exp;
      }
      set
      {
        __isset.exp = true;
        this._exp = value;
      }
    }

    public int Level
    {
      get
      {
        return _level;
      }
      set
      {
        __isset.level = true;
        this._level = value;
      }
    }

    public int MaxLevel
    {
      get
      {
        return _maxLevel;
      }
      set
      {
        __isset.maxLevel = true;
        this._maxLevel = value;
      }
    }

    public long MinExp
    {
      get
      {
        return _minExp;
      }
      set
      {
        __isset.minExp = true;
        this._minExp = value;
      }
    }

    public long MaxExp
    {
      get
      {
        return _maxExp;
      }
      set
      {
        __isset.maxExp = true;
        this._maxExp = value;
      }
    }

    /// <summary>
    /// Because the setter raises the flag, an explicit false is written out. That lets the reader
    /// tell it apart from an absent field, whose flag stays unset.
    /// </summary>
    public bool LevelUpYN
    {
      get
      {
        return _levelUpYN;
      }
      set
      {
        __isset.levelUpYN = true;
        this._levelUpYN = value;
      }
    }

    public long Reward
    {
      get
      {
        return _reward;
      }
      set
      {
        __isset.reward = true;
        this._reward = value;
      }
    }

    /// <summary>
    /// Null until assigned or read; Write skips it while it is null, even when flagged.
    /// </summary>
    public List<string> UnlockedSlots
    {
      get
      {
        return _unlockedSlots;
      }
      set
      {
        __isset.unlockedSlots = true;
        this._unlockedSlots = value;
      }
    }


    /// <summary>
    /// One flag per field. Write checks them, and Read sets them through the property setters.
    /// </summary>
    public Isset __isset;
    [Serializable]
    public struct Isset
    {
      public bool exp;
      public bool level;
      public bool maxLevel;
      public bool minExp;
      public bool maxExp;
      public bool levelUpYN;
      public bool reward;
      public bool unlockedSlots;
    }

    public UserLevelExpInfo_Ntf()
    {
    }

    /// <summary>
    /// Decodes ids 1 to 8 only with their expected types: Exp, MinExp, MaxExp and Reward as I64;
    /// Level and MaxLevel as I32; LevelUpYN as Bool; UnlockedSlots as a List. A mismatch, such as
    /// Level sent as I64, is skipped and leaves that field unchanged. Unknown ids are skipped as
    /// well, and the loop ends at the Stop marker.
    /// </summary>
    public void Read(TProtocol iprot)
    {
      TField field;
      iprot.ReadStructBegin();
      while (true)
      {
        field = iprot.ReadFieldBegin();
        if (field.Type == TType.Stop)
        {
          break;
        }
        switch (field.ID)
        {
          case 1:
            if (field.Type == TType.I64)
            {
              Exp = iprot.ReadI64();
            }
            else
            {
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 2:
            if (field.Type == TType.I32)
            {
              Level = iprot.ReadI32();
            }
            else
            {
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 3:
            if (field.Type == TType.I32)
            {
              MaxLevel = iprot.ReadI32();
            }
            else
            {
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 4:
            if (field.Type == TType.I64)
            {
              MinExp = iprot.ReadI64();
            }
            else
            {
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 5:
            if (field.Type == TType.I64)
            {
              MaxExp = iprot.ReadI64();
            }
            else
            {
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 6:
            // Bool has its own wire type here; an integer sent for this id would be skipped.
            if (field.Type == TType.Bool)
            {
              LevelUpYN = iprot.ReadBool();
            }
            else
            {
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 7:
            if (field.Type == TType.I64)
            {
              Reward = iprot.ReadI64();
            }
            else
            {
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 8:
            if (field.Type == TType.List)
            {
              {
                // Replaces any earlier list, so decoding into a reused instance does not keep old
                // entries.
                UnlockedSlots = new List<string>();
                TList _list1 = iprot.ReadListBegin();
                // Runs as many times as the header's count, reading one string per element. A
                // count of 0 yields an empty, non-null list with its flag set.
                for (int _i1 = 0; _i1 < _list1.Count; ++_i1)
                {
                  string _elem1;
                  _elem1 = iprot.ReadString();
                  UnlockedSlots.Add(_elem1);
                }
                iprot.ReadListEnd();
              }
            }
            else
            {
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          default:
            TProtocolUtil.Skip(iprot, field.Type);
            break;
        }
        // Runs after every field, including skipped ones, to keep the protocol state balanced.
        iprot.ReadFieldEnd();
      }
      iprot.ReadStructEnd();
    }

    /// <summary>
    /// Writes flagged fields in id order 1 to 8, reusing one TField, and ends with the stop marker.
    /// </summary>
    public void Write(TProtocol oprot)
    {
      TStruct struc = new TStruct("UserLevelExpInfo_Ntf");
      oprot.WriteStructBegin(struc);
      TField field = new TField();
      if (__isset.exp)
      {
        field.Name = "Exp";
        field.Type = TType.I64;
        field.ID = 1;
        oprot.WriteFieldBegin(field);
        oprot.WriteI64(Exp);
        oprot.WriteFieldEnd();
      }
      if (__isset.level)
      {
        field.Name = "Level";
        field.Type = TType.I32;
        field.ID = 2;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32(Level);
        oprot.WriteFieldEnd();
      }
      if (__isset.maxLevel)
      {
        field.Name = "MaxLevel";
        field.Type = TType.I32;
        field.ID = 3;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32(MaxLevel);
        oprot.WriteFieldEnd();
      }
      if (__isset.minExp)
      {
        field.Name = "MinExp";
        field.Type = TType.I64;
        field.ID = 4;
        oprot.WriteFieldBegin(field);
        oprot.WriteI64(MinExp);
        oprot.WriteFieldEnd();
      }
      if (__isset.maxExp)
      {
        field.Name = "MaxExp";
        field.Type = TType.I64;
        field.ID = 5;
        oprot.WriteFieldBegin(field);
        oprot.WriteI64(MaxExp);
        oprot.WriteFieldEnd();
      }
      // Written only when assigned, so a message that never sets it carries no level-up field at
      // all.
      if (__isset.levelUpYN)
      {
        field.Name = "LevelUpYN";
        field.Type = TType.Bool;
        field.ID = 6;
        oprot.WriteFieldBegin(field);
        oprot.WriteBool(LevelUpYN);
        oprot.WriteFieldEnd();
      }
      if (__isset.reward)
      {
        field.Name = "Reward";
        field.Type = TType.I64;
        field.ID = 7;
        oprot.WriteFieldBegin(field);
        oprot.WriteI64(Reward);
        oprot.WriteFieldEnd();
      }
      // Both checks are needed: the flag alone is not enough when the list was assigned as null.
      if (UnlockedSlots != null && __isset.unlockedSlots)
      {
        field.Name = "UnlockedSlots";
        field.Type = TType.List;
        field.ID = 8;
        oprot.WriteFieldBegin(field);
        {
          // The header records String as the element type and Count as the size. The receiving
          // Read loops exactly that many times.
          oprot.WriteListBegin(new TList(TType.String, UnlockedSlots.Count));
          foreach (string _iter2 in UnlockedSlots)
          {
            oprot.WriteString(_iter2);
          }
          oprot.WriteListEnd();
        }
        oprot.WriteFieldEnd();
      }
      oprot.WriteFieldStop();
      oprot.WriteStructEnd();
    }

    /// <summary>
    /// Prints all values regardless of the flags, so unset numbers show as 0 and the bool as False.
    /// </summary>
    public override string ToString()
    {
      StringBuilder __sb = new StringBuilder("UserLevelExpInfo_Ntf(");
      __sb.Append("Exp: ");
      __sb.Append(Exp);
      __sb.Append(",Level: ");
      __sb.Append(Level);
      __sb.Append(",MaxLevel: ");
      __sb.Append(MaxLevel);
      __sb.Append(",MinExp: ");
      __sb.Append(MinExp);
      __sb.Append(",MaxExp: ");
      __sb.Append(MaxExp);
      __sb.Append(",LevelUpYN: ");
      __sb.Append(LevelUpYN);
      __sb.Append(",Reward: ");
      __sb.Append(Reward);
      __sb.Append(",UnlockedSlots: ");
      // List.ToString gives the type name, so the slot names themselves are not shown.
      __sb.Append(UnlockedSlots == null ? "<null>" : UnlockedSlots.ToString());
      __sb.Append(")");
      return __sb.ToString();
    }
  }
}
