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
  /// One mission of the current quest step.
  /// </summary>
  [Serializable]
  public partial class QuestMissionElement : TBase
  {
    /// <summary>
    /// All three values default to 0; only the flagged ones are sent.
    /// </summary>
    private int _questMission;
    private int _conditionValue;
    private int _currentValue;

    /// <summary>
    /// Setting a value, even 0, raises its flag, so Write includes field 1.
    /// </summary>
    public int QuestMission
    {
      get
      {
        return _questMission;
      }
      set
      {
        __isset.questMission = true;
        this._questMission = value;
      }
    }

    public int ConditionValue
    {
      get
      {
        return _conditionValue;
      }
      set
      {
        __isset.conditionValue = true;
        this._conditionValue = value;
      }
    }

    public int CurrentValue
    {
      get
      {
        return _currentValue;
      }
      set
      {
        __isset.currentValue = true;
        this._currentValue = value;
      }
    }


    /// <summary>
    /// All flags start false, and Read raises them only for fields it actually decodes.
    /// </summary>
    public Isset __isset;
    [Serializable]
    public struct Isset
    {
      public bool questMission;
      public bool conditionValue;
      public bool currentValue;
    }

    public QuestMissionElement()
    {
    }

    /// <summary>
    /// Ids 1 to 3 are decoded only when they arrive as I32. Other types or ids are skipped, and the
    /// loop ends at the Stop marker. This same method is called per element by QuestInfoType.Read,
    /// so it must consume exactly one struct.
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
            // For example, if field 1 arrives as I64 it is skipped, leaving QuestMission at 0 with
            // its flag unset.
            if (field.Type == TType.I32)
            {
              QuestMission = iprot.ReadI32();
            }
            else
            {
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 2:
            if (field.Type == TType.I32)
            {
              ConditionValue = iprot.ReadI32();
            }
            else
            {
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 3:
            if (field.Type == TType.I32)
            {
              CurrentValue = iprot.ReadI32();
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
        // Must follow every field, whether it was skipped or decoded.
        iprot.ReadFieldEnd();
      }
      iprot.ReadStructEnd();
    }

    /// <summary>
    /// Emits the flagged fields in id order 1 to 3, then the stop marker that QuestInfoType.Read
    /// relies on to find the element's end.
    /// </summary>
    public void Write(TProtocol oprot)
    {
      TStruct struc = new TStruct("QuestMissionElement");
      oprot.WriteStructBegin(struc);
      TField field = new TField();
      if (__isset.questMission)
      {
        field.Name = "QuestMission";
        field.Type = TType.I32;
        field.ID = 1;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32(QuestMission);
        oprot.WriteFieldEnd();
      }
      if (__isset.conditionValue)
      {
        field.Name = "ConditionValue";
        field.Type = TType.I32;
        field.ID = 2;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32(ConditionValue);
        oprot.WriteFieldEnd();
      }
      if (__isset.currentValue)
      {
        field.Name = "CurrentValue";
        field.Type = TType.I32;
        field.ID = 3;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32(CurrentValue);
        oprot.WriteFieldEnd();
      }
      oprot.WriteFieldStop();
      oprot.WriteStructEnd();
    }

    /// <summary>
    /// Prints all three values regardless of the flags.
    /// </summary>
    public override string ToString()
    {
      StringBuilder __sb = new StringBuilder("QuestMissionElement(");
      __sb.Append("QuestMission: ");
      __sb.Append(QuestMission);
      __sb.Append(",ConditionValue: ");
      __sb.Append(ConditionValue);
      __sb.Append(",CurrentValue: ");
      __sb.Append(CurrentValue);
      __sb.Append(")");
      return __sb.ToString();
    }
  }
}
