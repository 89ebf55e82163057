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
  /// Client report: a bonus-game combo of Combo cuts broke.
  /// </summary>
  [Serializable]
  public partial class SlotMachineB0_BonusGameComboBreak : TBase
  {
    /// <summary>
    /// This is the only field: id 1, 32-bit. No sign or range check is applied to Combo here.
    /// </summary>
    private int _combo;

    public int Combo
    {
      get
      {
        return _combo;
      }
      set
      {
        // The flag must be set for Write to send Combo. The constructor leaves it false, so a
        // message that is never assigned carries no fields at all.
        __isset.combo = true;
        this._combo = value;
      }
    }


    public Isset __isset;
    [Serializable]
    public struct Isset
    {
      public bool combo;
    }

    public SlotMachineB0_BonusGameComboBreak()
    {
    }

    /// <summary>
    /// Reads until Stop. A field 1 of the wrong type, or any other id, is skipped, and Combo stays
    /// as it was.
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
              Combo = iprot.ReadI32();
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
    /// Field 1 is emitted only when flagged, and the Stop marker is always written so the reader's
    /// loop ends.
    /// </summary>
    public void Write(TProtocol oprot)
    {
      TStruct struc = new TStruct("SlotMachineB0_BonusGameComboBreak");
      oprot.WriteStructBegin(struc);
      TField field = new TField();
      if (__isset.combo)
      {
        field.Name = "Combo";
        field.Type = TType.I32;
        field.ID = 1;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32(Combo);
        oprot.WriteFieldEnd();
      }
      oprot.WriteFieldStop();
      oprot.WriteStructEnd();
    }

    /// <summary>
    /// For Combo 5 the result is "SlotMachineB0_BonusGameComboBreak(Combo: 5)".
    /// </summary>
    public override string ToString()
    {
      StringBuilder __sb = new StringBuilder("SlotMachineB0_BonusGameComboBreak(");
      __sb.Append("Combo: ");
      __sb.Append(Combo);
      __sb.Append(")");
      return __sb.ToString();
    }
  }
}
