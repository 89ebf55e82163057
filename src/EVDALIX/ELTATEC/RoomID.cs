/**
 * Thrift message of the game protocol (sync TBinaryProtocol struct).
 * Field ids are this project's own; the stand-in server uses this class, so both sides agree.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Thrift.Protocol;

namespace EVDALIX.ELTATEC
{
  /// <summary>
  /// A room of the game server: machine SSN, slot category and the room index.
  /// </summary>
  [Serializable]
  public partial class RoomID : TBase
  {
    /// <summary>
    /// Wire field 1, an I32. RoomPrefix uses the same id and type for its SSN.
    /// </summary>
    private int _sSN;
    /// <summary>
    /// Wire field 2, an I32. It matches RoomPrefix's Category in id and type.
    /// </summary>
    private int _category;
    /// <summary>
    /// Wire field 3, an I64. This is the only field RoomPrefix lacks.
    /// </summary>
    private long _index;

    public int SSN
    {
      get
      {
        return _sSN;
      }
      set
      {
        // Setting any property marks it present. A RoomID built with only SSN assigned writes just
        // field 1.
        __isset.sSN = true;
        this._sSN = value;
      }
    }

    public int Category
    {
      get
      {
        return _category;
      }
      set
      {
        __isset.category = true;
        this._category = value;
      }
    }

    public long Index
    {
      get
      {
        return _index;
      }
      set
      {
        __isset.index = true;
        this._index = value;
      }
    }


    public Isset __isset;
    [Serializable]
    public struct Isset
    {
      public bool sSN;
      public bool category;
      public bool index;
    }

    public RoomID()
    {
    }

    /// <summary>
    /// Loops until Stop, accepting ids 1 and 2 as I32 and id 3 as I64. An Index sent as I32 does
    /// not match the I64 check, so it is skipped and Index stays 0 and unset. RoomPrefix bytes read
    /// here fill SSN and Category and leave Index unset.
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
              SSN = iprot.ReadI32();
            }
            else
            {
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 2:
            if (field.Type == TType.I32)
            {
              Category = iprot.ReadI32();
            }
            else
            {
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 3:
            if (field.Type == TType.I64)
            {
              Index = iprot.ReadI64();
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
      TStruct struc = new TStruct("RoomID");
      oprot.WriteStructBegin(struc);
      TField field = new TField();
      // Fields go out in id order, each only if its flag is set. Because ids 1 and 2 match
      // RoomPrefix, a RoomPrefix reader can decode these bytes: it keeps SSN and Category and
      // skips field 3 as an unknown id.
      if (__isset.sSN)
      {
        field.Name = "SSN";
        field.Type = TType.I32;
        field.ID = 1;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32(SSN);
        oprot.WriteFieldEnd();
      }
      if (__isset.category)
      {
        field.Name = "Category";
        field.Type = TType.I32;
        field.ID = 2;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32(Category);
        oprot.WriteFieldEnd();
      }
      if (__isset.index)
      {
        field.Name = "Index";
        field.Type = TType.I64;
        field.ID = 3;
        oprot.WriteFieldBegin(field);
        oprot.WriteI64(Index);
        oprot.WriteFieldEnd();
      }
      oprot.WriteFieldStop();
      oprot.WriteStructEnd();
    }

    public override string ToString()
    {
      StringBuilder __sb = new StringBuilder("RoomID(");
      __sb.Append("SSN: ");
      __sb.Append(SSN);
      __sb.Append(",Category: ");
      __sb.Append(Category);
      __sb.Append(",Index: ");
      // Unset fields print as 0, the same as fields explicitly set to 0.
      __sb.Append(Index);
      __sb.Append(")");
      return __sb.ToString();
    }
  }
}
