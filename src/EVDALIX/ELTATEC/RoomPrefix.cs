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
  /// The machine part of a room id (SSN and category) without the index.
  /// </summary>
  [Serializable]
  public partial class RoomPrefix : TBase
  {
    /// <summary>
    /// Wire field 1, an I32, with the same id and type as RoomID's SSN.
    /// </summary>
    private int _sSN;
    /// <summary>
    /// Wire field 2, an I32, with the same id and type as RoomID's Category.
    /// </summary>
    private int _category;

    public int SSN
    {
      get
      {
        return _sSN;
      }
      set
      {
        // The flag is raised on every assignment, including 0, and Write checks only the flag.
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


    /// <summary>
    /// Presence flags read by Write. They change only through the setters or direct assignment by
    /// callers.
    /// </summary>
    public Isset __isset;
    [Serializable]
    public struct Isset
    {
      public bool sSN;
      public bool category;
    }

    public RoomPrefix()
    {
    }

    /// <summary>
    /// Accepts ids 1 and 2 as I32 and skips everything else. When fed a serialized RoomID, for
    /// example SSN 7, Category 2, Index 40, this yields SSN 7 and Category 2, and field 3 is
    /// consumed by TProtocolUtil.Skip.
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
      TStruct struc = new TStruct("RoomPrefix");
      oprot.WriteStructBegin(struc);
      TField field = new TField();
      // Emits only flagged fields, in id order. The bytes therefore also read as a RoomID whose
      // Index stays 0 and unset.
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
      // The Stop marker terminates the reader's loop in both RoomPrefix.Read and RoomID.Read.
      oprot.WriteFieldStop();
      oprot.WriteStructEnd();
    }

    public override string ToString()
    {
      StringBuilder __sb = new StringBuilder("RoomPrefix(");
      __sb.Append("SSN: ");
      // Unset values print as 0.
      __sb.Append(SSN);
      __sb.Append(",Category: ");
      __sb.Append(Category);
      __sb.Append(")");
      return __sb.ToString();
    }
  }
}
