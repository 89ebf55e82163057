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
  /// The current quest step and its missions.
  /// </summary>
  [Serializable]
  public partial class QuestInfoType : TBase
  {
    /// <summary>
    /// QuestMissions stays null until it is assigned or read; the two ints default to 0.
    /// </summary>
    private int _questSerial;
    private int _currentStepIndex;
    private List<QuestMissionElement> _questMissions;

    public int QuestSerial
    {
      get
      {
        return _questSerial;
      }
      set
      {
        __isset.questSerial = true;
        this._questSerial = value;
      }
    }

    public int CurrentStepIndex
    {
      get
      {
        return _currentStepIndex;
      }
      set
      {
        __isset.currentStepIndex = true;
        this._currentStepIndex = value;
      }
    }

    /// <summary>
    /// Assigning null still raises the flag, but Write skips the field while it is null.
    /// </summary>
    public List<QuestMissionElement> QuestMissions
    {
      get
      {
        return _questMissions;
      }
      set
      {
        __isset.questMissions = true;
        this._questMissions = value;
      }
    }


    /// <summary>
    /// Tracks which fields were assigned. Write consults these flags, and Read sets them through
    /// the properties.
    /// </summary>
    public Isset __isset;
    [Serializable]
    public struct Isset
    {
      public bool questSerial;
      public bool currentStepIndex;
      public bool questMissions;
    }

    public QuestInfoType()
    {
    }

    /// <summary>
    /// Fields 1 and 2 must arrive as I32 and field 3 as a List; any other type, or any other id, is
    /// skipped. Read stops at the Stop marker, and absent fields keep their earlier state.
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
              QuestSerial = iprot.ReadI32();
            }
            else
            {
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 2:
            if (field.Type == TType.I32)
            {
              CurrentStepIndex = iprot.ReadI32();
            }
            else
            {
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 3:
            if (field.Type == TType.List)
            {
              {
                // A fresh list replaces any earlier one, so reading into a reused instance does
                // not append to old missions.
                QuestMissions = new List<QuestMissionElement>();
                TList _list1 = iprot.ReadListBegin();
                // The count comes from the list header. Each element is decoded by
                // QuestMissionElement.Read, which consumes its own struct up to its stop marker.
                for (int _i1 = 0; _i1 < _list1.Count; ++_i1)
                {
                  QuestMissionElement _elem1;
                  _elem1 = new QuestMissionElement();
                  _elem1.Read(iprot);
                  QuestMissions.Add(_elem1);
                }
                // Closes the list before ReadFieldEnd, matching the order Write used.
                iprot.ReadListEnd();
              }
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
      TStruct struc = new TStruct("QuestInfoType");
      oprot.WriteStructBegin(struc);
      TField field = new TField();
      if (__isset.questSerial)
      {
        field.Name = "QuestSerial";
        field.Type = TType.I32;
        field.ID = 1;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32(QuestSerial);
        oprot.WriteFieldEnd();
      }
      if (__isset.currentStepIndex)
      {
        field.Name = "CurrentStepIndex";
        field.Type = TType.I32;
        field.ID = 2;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32(CurrentStepIndex);
        oprot.WriteFieldEnd();
      }
      // Requires both a non-null list and the flag. A list assigned as null is therefore omitted
      // rather than written empty.
      if (QuestMissions != null && __isset.questMissions)
      {
        field.Name = "QuestMissions";
        field.Type = TType.List;
        field.ID = 3;
        oprot.WriteFieldBegin(field);
        {
          // The header announces Count struct elements, so the list must not change while it is
          // being written.
          oprot.WriteListBegin(new TList(TType.Struct, QuestMissions.Count));
          foreach (QuestMissionElement _iter2 in QuestMissions)
          {
            _iter2.Write(oprot);
          }
          oprot.WriteListEnd();
        }
        oprot.WriteFieldEnd();
      }
      oprot.WriteFieldStop();
      oprot.WriteStructEnd();
    }

    public override string ToString()
    {
      StringBuilder __sb = new StringBuilder("QuestInfoType(");
      __sb.Append("QuestSerial: ");
      __sb.Append(QuestSerial);
      __sb.Append(",CurrentStepIndex: ");
      __sb.Append(CurrentStepIndex);
      __sb.Append(",QuestMissions: ");
      // List.ToString prints the list's type name, not the missions inside it.
      __sb.Append(QuestMissions == null ? "<null>" : QuestMissions.ToString());
      __sb.Append(")");
      return __sb.ToString();
    }
  }
}
