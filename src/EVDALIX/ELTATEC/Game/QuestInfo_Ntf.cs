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
  /// Quest mission progress (or expiry).
  /// </summary>
  [Serializable]
  public partial class QuestInfo_Ntf : TBase
  {
    /// <summary>
    /// Null until assigned or read; Write omits it while it is null.
    /// </summary>
    private QuestInfoType _questInfo;

    public QuestInfoType QuestInfo
    {
      get
      {
        return _questInfo;
      }
      set
      {
        __isset.questInfo = true;
        this._questInfo = value;
      }
    }


    public Isset __isset;
    [Serializable]
    public struct Isset
    {
      public bool questInfo;
    }

    public QuestInfo_Ntf()
    {
    }

    /// <summary>
    /// Only id 1 with type Struct is decoded; everything else is skipped until the Stop marker.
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
            if (field.Type == TType.Struct)
            {
              // A new QuestInfoType is created on every read, and its own Read consumes the nested
              // struct through its stop marker.
              QuestInfo = new QuestInfoType();
              QuestInfo.Read(iprot);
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
      TStruct struc = new TStruct("QuestInfo_Ntf");
      oprot.WriteStructBegin(struc);
      TField field = new TField();
      // Skipped when QuestInfo is null even if flagged, which leaves an empty struct containing
      // only the stop marker.
      if (QuestInfo != null && __isset.questInfo)
      {
        field.Name = "QuestInfo";
        field.Type = TType.Struct;
        field.ID = 1;
        oprot.WriteFieldBegin(field);
        // The nested struct writes its own fields and stop marker between this field's begin and
        // end.
        QuestInfo.Write(oprot);
        oprot.WriteFieldEnd();
      }
      oprot.WriteFieldStop();
      oprot.WriteStructEnd();
    }

    public override string ToString()
    {
      StringBuilder __sb = new StringBuilder("QuestInfo_Ntf(");
      __sb.Append("QuestInfo: ");
      // Nests QuestInfoType's own text, whose mission list appears only as a type name.
      __sb.Append(QuestInfo == null ? "<null>" : QuestInfo.ToString());
      __sb.Append(")");
      return __sb.ToString();
    }
  }
}
