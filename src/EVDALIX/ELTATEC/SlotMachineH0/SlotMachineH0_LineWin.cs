/**
 * Thrift message of the game protocol (sync TBinaryProtocol struct).
 * Field ids are this project's own; the stand-in server uses this class, so both sides agree.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Thrift.Protocol;

namespace EVDALIX.ELTATEC.SlotMachineH0
{
  /// <summary>
  /// The win of the pay line and which reels light up (last reel first).
  /// </summary>
  [Serializable]
  public partial class SlotMachineH0_LineWin : TBase
  {
    /// <summary>
    /// Thrift field 1, a 64-bit integer.
    /// </summary>
    private long _win;
    /// <summary>
    /// Thrift field 2, one bool per entry. Its length is whatever the sender wrote, and nothing
    /// here checks it against a reel count.
    /// </summary>
    private List<bool> _lights;

    public long Win
    {
      get
      {
        return _win;
      }
      set
      {
        __isset.win = true;
        this._win = value;
      }
    }

    public List<bool> Lights
    {
      get
      {
        return _lights;
      }
      set
      {
        // The flag is raised even for null, but Write also requires a non-null list before sending
        // field 2.
        __isset.lights = true;
        this._lights = value;
      }
    }


    public Isset __isset;
    [Serializable]
    public struct Isset
    {
      public bool win;
      public bool lights;
    }

    public SlotMachineH0_LineWin()
    {
    }

    /// <summary>
    /// Fields are matched by id, not position. A value with the wrong wire type or an unknown id is
    /// skipped, and the property keeps its old value.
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
            if (field.Type == TType.I64)
            {
              Win = iprot.ReadI64();
            }
            else
            {
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 2:
            if (field.Type == TType.List)
            {
              {
                // A fresh list is built on every read, so a repeated field 2 replaces the earlier
                // list instead of appending to it.
                Lights = new List<bool>();
                TList _list1 = iprot.ReadListBegin();
                // The loop count comes from the list header, and the element type in that header
                // is not checked. For example, a header count of 5 means exactly five ReadBool
                // calls follow.
                for (int _i1 = 0; _i1 < _list1.Count; ++_i1)
                {
                  bool _elem1;
                  _elem1 = iprot.ReadBool();
                  Lights.Add(_elem1);
                }
                // The header, elements and ReadListEnd must stay in this order to match what Write
                // emits.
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
      TStruct struc = new TStruct("SlotMachineH0_LineWin");
      oprot.WriteStructBegin(struc);
      TField field = new TField();
      // Win is sent only when its flag is set, so an absent Win reads back as 0 on the other side.
      if (__isset.win)
      {
        field.Name = "Win";
        field.Type = TType.I64;
        field.ID = 1;
        oprot.WriteFieldBegin(field);
        oprot.WriteI64(Win);
        oprot.WriteFieldEnd();
      }
      // Both the null check and the flag must pass for field 2 to be written.
      if (Lights != null && __isset.lights)
      {
        field.Name = "Lights";
        field.Type = TType.List;
        field.ID = 2;
        oprot.WriteFieldBegin(field);
        {
          // The count goes into the header before any element is written. Changing Lights during
          // the foreach throws, and the header must match the number of bools that follow.
          oprot.WriteListBegin(new TList(TType.Bool, Lights.Count));
          foreach (bool _iter2 in Lights)
          {
            oprot.WriteBool(_iter2);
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
      StringBuilder __sb = new StringBuilder("SlotMachineH0_LineWin(");
      __sb.Append("Win: ");
      __sb.Append(Win);
      __sb.Append(",Lights: ");
      // A null list prints as <null> instead of throwing.
      __sb.Append(Lights == null ? "<null>" : Lights.ToString());
      __sb.Append(")");
      return __sb.ToString();
    }
  }
}
