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
  /// The machine goes into maintenance in Minutes.
  /// </summary>
  [Serializable]
  public partial class SlotMaintenanceNotice_Ntf : TBase
  {
    /// <summary>
    /// Wire field 1, an I32. An unset field and an explicit 0 both read back as 0; only
    /// __isset.minutes tells them apart.
    /// </summary>
    private int _minutes;

    public int Minutes
    {
      get
      {
        return _minutes;
      }
      set
      {
        __isset.minutes = true;
        this._minutes = value;
      }
    }


    public Isset __isset;
    [Serializable]
    public struct Isset
    {
      public bool minutes;
    }

    public SlotMaintenanceNotice_Ntf()
    {
    }

    /// <summary>
    /// Reads until Stop and accepts field 1 only as I32. Other ids, or field 1 with another wire
    /// type, are skipped, which leaves Minutes at 0 with its flag false.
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
              Minutes = iprot.ReadI32();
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
      TStruct struc = new TStruct("SlotMaintenanceNotice_Ntf");
      oprot.WriteStructBegin(struc);
      TField field = new TField();
      // An int cannot be null, so the flag alone decides. An explicit Minutes = 0 is written,
      // while a Minutes that was never set is omitted.
      if (__isset.minutes)
      {
        field.Name = "Minutes";
        field.Type = TType.I32;
        field.ID = 1;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32(Minutes);
        oprot.WriteFieldEnd();
      }
      oprot.WriteFieldStop();
      oprot.WriteStructEnd();
    }

    public override string ToString()
    {
      StringBuilder __sb = new StringBuilder("SlotMaintenanceNotice_Ntf(");
      __sb.Append("Minutes: ");
      // Prints the stored value whatever the flag says, so an unset field shows as 0.
      __sb.Append(Minutes);
      __sb.Append(")");
      return __sb.ToString();
    }
  }
}
