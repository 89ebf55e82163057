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
  /// Client report: cuts made in each gauge section of the special game.
  /// </summary>
  [Serializable]
  public partial class SlotMachineB0_SpecialGameCuttingReport : TBase
  {
    /// <summary>
    /// Wire field 1, an I32. It reads back as 0 both when the peer sent 0 and when the field never
    /// arrived, so check __isset.firstCuts to tell those two cases apart.
    /// </summary>
    private int _firstCuts;
    private int _secondCuts;
    private int _thirdCuts;

    public int FirstCuts
    {
      get
      {
        return _firstCuts;
      }
      set
      {
        // The flag is raised on every assignment, including an assignment of 0. That is what makes
        // Write emit field 1; only a count that was never assigned stays off the wire.
        __isset.firstCuts = true;
        this._firstCuts = value;
      }
    }

    public int SecondCuts
    {
      get
      {
        return _secondCuts;
      }
      set
      {
        __isset.secondCuts = true;
        this._secondCuts = value;
      }
    }

    public int ThirdCuts
    {
      get
      {
        return _thirdCuts;
      }
      set
      {
        __isset.thirdCuts = true;
        this._thirdCuts = value;
      }
    }


    /// <summary>
    /// Presence flags shared by the setters, Read and Write. Isset is a value type held inside the
    /// object, so every flag starts false on construction.
    /// </summary>
    public Isset __isset;
    [Serializable]
    public struct Isset
    {
      public bool firstCuts;
      public bool secondCuts;
      public bool thirdCuts;
    }

    public SlotMachineB0_SpecialGameCuttingReport()
    {
    }

    /// <summary>
    /// Consumes one struct, taking fields in whatever order they arrive until the Stop marker. A
    /// field that never arrives leaves its property and flag as they were.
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
            // The type check guards against a peer that sent id 1 with another type. Such a field,
            // say an I64, is skipped whole, and FirstCuts keeps its previous value and flag.
            if (field.Type == TType.I32)
            {
              FirstCuts = iprot.ReadI32();
            }
            else
            {
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 2:
            if (field.Type == TType.I32)
            {
              SecondCuts = iprot.ReadI32();
            }
            else
            {
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 3:
            if (field.Type == TType.I32)
            {
              ThirdCuts = iprot.ReadI32();
            }
            else
            {
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          // Ids other than 1 to 3 are skipped, so a sender with extra fields still decodes here.
          default:
            TProtocolUtil.Skip(iprot, field.Type);
            break;
        }
        // ReadFieldEnd follows every field, whether it was read or skipped, so the protocol is in
        // step for the next field header.
        iprot.ReadFieldEnd();
      }
      iprot.ReadStructEnd();
    }

    /// <summary>
    /// Writes only the flagged counts, each as I32 under its id, then Stop. Giving a field a
    /// different id or type here than in Read makes the reader skip it.
    /// </summary>
    public void Write(TProtocol oprot)
    {
      TStruct struc = new TStruct("SlotMachineB0_SpecialGameCuttingReport");
      oprot.WriteStructBegin(struc);
      // A single TField is reused for every field. This works because Name, Type and ID are all
      // overwritten before each WriteFieldBegin.
      TField field = new TField();
      if (__isset.firstCuts)
      {
        field.Name = "FirstCuts";
        field.Type = TType.I32;
        field.ID = 1;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32(FirstCuts);
        oprot.WriteFieldEnd();
      }
      if (__isset.secondCuts)
      {
        field.Name = "SecondCuts";
        field.Type = TType.I32;
        field.ID = 2;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32(SecondCuts);
        oprot.WriteFieldEnd();
      }
      if (__isset.thirdCuts)
      {
        field.Name = "ThirdCuts";
        field.Type = TType.I32;
        field.ID = 3;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32(ThirdCuts);
        oprot.WriteFieldEnd();
      }
      oprot.WriteFieldStop();
      oprot.WriteStructEnd();
    }

    /// <summary>
    /// Prints all three values whether or not their flags are set, so an unset count shows as 0.
    /// </summary>
    public override string ToString()
    {
      StringBuilder __sb = new StringBuilder("SlotMachineB0_SpecialGameCuttingReport(");
      __sb.Append("FirstCuts: ");
      __sb.Append(FirstCuts);
      __sb.Append(",SecondCuts: ");
      __sb.Append(SecondCuts);
      __sb.Append(",ThirdCuts: ");
      __sb.Append(ThirdCuts);
      __sb.Append(")");
      return __sb.ToString();
    }
  }
}
