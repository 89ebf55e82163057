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
  /// Client report: a bonus-game wave ended with this combo running.
  /// </summary>
  [Serializable]
  public partial class SlotMachineB0_BonusGameReport : TBase
  {
    /// <summary>
    /// On the wire this message looks like the combo-break message: one I32 with id 1. Under the
    /// binary protocol the struct name given to WriteStructBegin is not sent, so the bytes alone do
    /// not show which of the two was written.
    /// </summary>
    private int _currentCombo;

    public int CurrentCombo
    {
      get
      {
        return _currentCombo;
      }
      set
      {
        // Setting CurrentCombo, even to 0, marks it for Write; without the flag the report goes
        // out empty.
        __isset.currentCombo = true;
        this._currentCombo = value;
      }
    }


    public Isset __isset;
    [Serializable]
    public struct Isset
    {
      public bool currentCombo;
    }

    public SlotMachineB0_BonusGameReport()
    {
    }

    /// <summary>
    /// Same loop as the other messages: read until Stop, keep field 1 only if it is an I32, and
    /// skip everything else without touching CurrentCombo.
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
              CurrentCombo = iprot.ReadI32();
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
    /// Writes field 1 only when flagged, then Stop and struct end.
    /// </summary>
    public void Write(TProtocol oprot)
    {
      TStruct struc = new TStruct("SlotMachineB0_BonusGameReport");
      oprot.WriteStructBegin(struc);
      TField field = new TField();
      if (__isset.currentCombo)
      {
        field.Name = "CurrentCombo";
        field.Type = TType.I32;
        field.ID = 1;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32(CurrentCombo);
        oprot.WriteFieldEnd();
      }
      oprot.WriteFieldStop();
      oprot.WriteStructEnd();
    }

    /// <summary>
    /// Prints CurrentCombo even when it was never set.
    /// </summary>
    public override string ToString()
    {
      StringBuilder __sb = new StringBuilder("SlotMachineB0_BonusGameReport(");
      __sb.Append("CurrentCombo: ");
      __sb.Append(CurrentCombo);
      __sb.Append(")");
      return __sb.ToString();
    }
  }
}
