/**
 * Thrift message of the game protocol (sync TBinaryProtocol struct).
 * Field ids are this project's own; the stand-in server uses this class, so both sides agree.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Thrift.Protocol;

namespace EVDALIX.ELTATEC.Room
{
  /// <summary>
  /// A player's level and the experience within it.
  /// </summary>
  [Serializable]
  public partial class UserLevelInfo : TBase
  {
    /// <summary>
    /// Wire field 1, an I32. It is 0 until it is set or read.
    /// </summary>
    private int _memLevel;
    /// <summary>
    /// Wire field 2, an I32. It is 0 until it is set or read.
    /// </summary>
    private int _levelGrade;

    public int MemLevel
    {
      get
      {
        return _memLevel;
      }
      set
      {
        // Raising the flag here is what lets Write emit this value even when it is 0.
        __isset.memLevel = true;
        this._memLevel = value;
      }
    }

    public int LevelGrade
    {
      get
      {
        return _levelGrade;
      }
      set
      {
        __isset.levelGrade = true;
        this._levelGrade = value;
      }
    }


    public Isset __isset;
    [Serializable]
    public struct Isset
    {
      public bool memLevel;
      public bool levelGrade;
    }

    public UserLevelInfo()
    {
    }

    /// <summary>
    /// Fields may arrive in any order, and each is accepted only as I32. If an id repeats, the last
    /// value wins because each read assigns through the setter. Unknown ids and mismatched types
    /// are skipped, so the stream stays aligned.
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
            if (field.Type == TType.I32)
            {
              MemLevel = iprot.ReadI32();
            }
            else
            {
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 2:
            if (field.Type == TType.I32)
            {
              LevelGrade = iprot.ReadI32();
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
        iprot.ReadFieldEnd();
      }
      iprot.ReadStructEnd();
    }

    public void Write(TProtocol oprot)
    {
      TStruct struc = new TStruct("UserLevelInfo");
      oprot.WriteStructBegin(struc);
      TField field = new TField();
      // The flag alone decides whether a field is emitted, so a message with neither field set
      // still produces a valid struct of just the Stop marker.
      if (__isset.memLevel)
      {
        field.Name = "MemLevel";
        field.Type = TType.I32;
        field.ID = 1;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32(MemLevel);
        oprot.WriteFieldEnd();
      }
      if (__isset.levelGrade)
      {
        field.Name = "LevelGrade";
        field.Type = TType.I32;
        field.ID = 2;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32(LevelGrade);
        oprot.WriteFieldEnd();
      }
      oprot.WriteFieldStop();
      oprot.WriteStructEnd();
    }

    /// <summary>
    /// Prints both values regardless of their flags, so an unset field appears as 0.
    /// </summary>
    public override string ToString()
    {
      StringBuilder __sb = new StringBuilder("UserLevelInfo(");
      __sb.Append("MemLevel: ");
      __sb.Append(MemLevel);
      __sb.Append(",LevelGrade: ");
      __sb.Append(LevelGrade);
      __sb.Append(")");
      return __sb.ToString();
    }
  }
}
