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
  /// One category of the machine.
  /// </summary>
  [Serializable]
  public partial class CategoryInfo : TBase
  {
    /// <summary>
    /// Category defaults to 0 and Name to null.
    /// </summary>
    private int _category;
    private string _name;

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
    /// Assigning null raises the flag, yet Write still omits the field.
    /// </summary>
    public string Name
    {
      get
      {
        return _name;
      }
      set
      {
        __isset.name = true;
        this._name = value;
      }
    }


    /// <summary>
    /// Tracks which fields were assigned, for Write to consult.
    /// </summary>
    public Isset __isset;
    [Serializable]
    public struct Isset
    {
      public bool category;
      public bool name;
    }

    public CategoryInfo()
    {
    }

    /// <summary>
    /// Field 1 is decoded only as I32 and field 2 only as String. Anything else is skipped until
    /// the Stop marker, and absent fields keep their earlier values.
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
              Category = iprot.ReadI32();
            }
            else
            {
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 2:
            if (field.Type == TType.String)
            {
              // ReadString decodes the string from the wire and stores it through the setter,
              // which also raises the name flag.
              Name = iprot.ReadString();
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

    /// <summary>
    /// Writes Category when flagged and Name when flagged and non-null, then the stop marker.
    /// </summary>
    public void Write(TProtocol oprot)
    {
      TStruct struc = new TStruct("CategoryInfo");
      oprot.WriteStructBegin(struc);
      TField field = new TField();
      if (__isset.category)
      {
        field.Name = "Category";
        field.Type = TType.I32;
        field.ID = 1;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32(Category);
        oprot.WriteFieldEnd();
      }
      // An empty Name still has a value, so it is written as a zero-length string.
      if (Name != null && __isset.name)
      {
        field.Name = "Name";
        field.Type = TType.String;
        field.ID = 2;
        oprot.WriteFieldBegin(field);
        oprot.WriteString(Name);
        oprot.WriteFieldEnd();
      }
      oprot.WriteFieldStop();
      oprot.WriteStructEnd();
    }

    /// <summary>
    /// Shows both values regardless of flags.
    /// </summary>
    public override string ToString()
    {
      StringBuilder __sb = new StringBuilder("CategoryInfo(");
      __sb.Append("Category: ");
      __sb.Append(Category);
      __sb.Append(",Name: ");
      // StringBuilder.Append with a null string adds nothing, so a missing Name prints as "Name:
      // )".
      __sb.Append(Name);
      __sb.Append(")");
      return __sb.ToString();
    }
  }
}
