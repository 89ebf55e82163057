/**
 * Thrift message of the game protocol (sync TBinaryProtocol struct).
 * Field ids are this project's own; the stand-in server uses this class, so both sides agree.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Thrift.Protocol;

namespace EVDALIX.ELTATEC.SlotMachineB0
{
  /// <summary>
  /// Client report: the level the special game's finish reached.
  /// </summary>
  [Serializable]
  public partial class SlotMachineB0_SpecialGameFinishReport : TBase
  {
    /// <summary>
    /// The only value in this message, carried as wire field 1 of type I32.
    /// </summary>
    private int _finishLevel;

    public int FinishLevel
    {
      get
      {
        return _finishLevel;
      }
      set
      {
        // Marks the level as present so that Write sends it. A report whose level was never
        // assigned goes out as an empty struct.
        __isset.finishLevel = true;
        this._finishLevel = value;
      }
    }


    public Isset __isset;
    [Serializable]
    public struct Isset
    {
      public bool finishLevel;
    }

    public SlotMachineB0_SpecialGameFinishReport()
    {
    }

    /// <summary>
    /// Only an I32 under id 1 sets FinishLevel. Anything else is skipped, and if no such field
    /// arrives the level stays 0 with its flag false.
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
              FinishLevel = iprot.ReadI32();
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
        // Closing each field, whether read or skipped, keeps the reader aligned for the next
        // header.
        iprot.ReadFieldEnd();
      }
      iprot.ReadStructEnd();
    }

    /// <summary>
    /// Writes field 1 only when its flag is set, then the Stop marker that ends the struct for the
    /// reader.
    /// </summary>
    public void Write(TProtocol oprot)
    {
      TStruct struc = new TStruct("SlotMachineB0_SpecialGameFinishReport");
      oprot.WriteStructBegin(struc);
      TField field = new TField();
      if (__isset.finishLevel)
      {
        field.Name = "FinishLevel";
        field.Type = TType.I32;
        field.ID = 1;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32(FinishLevel);
        oprot.WriteFieldEnd();
      }
      oprot.WriteFieldStop();
      oprot.WriteStructEnd();
    }

    /// <summary>
    /// Prints FinishLevel even when it was never set.
    /// </summary>
    public override string ToString()
    {
      StringBuilder __sb = new StringBuilder("SlotMachineB0_SpecialGameFinishReport(");
      __sb.Append("FinishLevel: ");
      __sb.Append(FinishLevel);
      __sb.Append(")");
      return __sb.ToString();
    }
  }
}
