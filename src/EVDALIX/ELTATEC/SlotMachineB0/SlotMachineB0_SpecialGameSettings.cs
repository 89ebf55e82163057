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
  /// Special game: cutting time (seconds) by bonus symbols - 1, and money per cut (hundredths of the total bet) by gauge section.
  /// </summary>
  [Serializable]
  public partial class SlotMachineB0_SpecialGameSettings : TBase
  {
    /// <summary>
    /// Both lists travel as Thrift lists of I32 under ids 1 and 2. Their lengths come from the
    /// wire; this class fixes no size.
    /// </summary>
    private List<int> _cuttingPlayTime;
    private List<int> _moneyPerCut;

    public List<int> CuttingPlayTime
    {
      get
      {
        return _cuttingPlayTime;
      }
      set
      {
        __isset.cuttingPlayTime = true;
        this._cuttingPlayTime = value;
      }
    }

    public List<int> MoneyPerCut
    {
      get
      {
        return _moneyPerCut;
      }
      set
      {
        __isset.moneyPerCut = true;
        this._moneyPerCut = value;
      }
    }


    public Isset __isset;
    [Serializable]
    public struct Isset
    {
      public bool cuttingPlayTime;
      public bool moneyPerCut;
    }

    /// <summary>
    /// Starts both lists empty and flagged. A new instance therefore writes two zero-length lists
    /// instead of leaving them out, and neither property is null before Read.
    /// </summary>
    public SlotMachineB0_SpecialGameSettings()
    {
      this._cuttingPlayTime = new List<int>();
      this.__isset.cuttingPlayTime = true;
      this._moneyPerCut = new List<int>();
      this.__isset.moneyPerCut = true;
    }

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
            if (field.Type == TType.List)
            {
              {
                // Read builds a new list and replaces the old one rather than appending. For
                // example, an existing [5, 6] followed by an incoming [1] yields [1].
                CuttingPlayTime = new List<int>();
                // The count in the list header drives the loop. Each element is read as I32
                // without checking the element type stated in the header.
                TList _list1 = iprot.ReadListBegin();
                for (int _i1 = 0; _i1 < _list1.Count; ++_i1)
                {
                  int _elem1;
                  _elem1 = iprot.ReadI32();
                  CuttingPlayTime.Add(_elem1);
                }
                iprot.ReadListEnd();
              }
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
                // Same replace-then-fill pattern as field 1: a header count of 0 leaves an empty,
                // non-null list with its flag set.
                MoneyPerCut = new List<int>();
                TList _list2 = iprot.ReadListBegin();
                for (int _i2 = 0; _i2 < _list2.Count; ++_i2)
                {
                  int _elem2;
                  _elem2 = iprot.ReadI32();
                  MoneyPerCut.Add(_elem2);
                }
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
      TStruct struc = new TStruct("SlotMachineB0_SpecialGameSettings");
      oprot.WriteStructBegin(struc);
      TField field = new TField();
      // Both the null check and the flag must hold. Assigning null through the property raises the
      // flag, yet the field is then left off entirely.
      if (CuttingPlayTime != null && __isset.cuttingPlayTime)
      {
        field.Name = "CuttingPlayTime";
        field.Type = TType.List;
        field.ID = 1;
        oprot.WriteFieldBegin(field);
        {
          // The header's count is taken from the list at this moment, so the list must not change
          // while it is being written.
          oprot.WriteListBegin(new TList(TType.I32, CuttingPlayTime.Count));
          foreach (int _iter3 in CuttingPlayTime)
          {
            oprot.WriteI32(_iter3);
          }
          oprot.WriteListEnd();
        }
        oprot.WriteFieldEnd();
      }
      if (MoneyPerCut != null && __isset.moneyPerCut)
      {
        field.Name = "MoneyPerCut";
        field.Type = TType.List;
        field.ID = 2;
        oprot.WriteFieldBegin(field);
        {
          // Element type I32 and the current Count form the header that Read uses to know how many
          // values follow.
          oprot.WriteListBegin(new TList(TType.I32, MoneyPerCut.Count));
          foreach (int _iter4 in MoneyPerCut)
          {
            oprot.WriteI32(_iter4);
          }
          oprot.WriteListEnd();
        }
        oprot.WriteFieldEnd();
      }
      oprot.WriteFieldStop();
      oprot.WriteStructEnd();
    }

    /// <summary>
    /// A null list prints as "&lt;null&gt;"; otherwise the list's own ToString is used.
    /// </summary>
    public override string ToString()
    {
      StringBuilder __sb = new StringBuilder("SlotMachineB0_SpecialGameSettings(");
      __sb.Append("CuttingPlayTime: ");
      __sb.Append(CuttingPlayTime == null ? "<null>" : CuttingPlayTime.ToString());
      __sb.Append(",MoneyPerCut: ");
      __sb.Append(MoneyPerCut == null ? "<null>" : MoneyPerCut.ToString());
      __sb.Append(")");
      return __sb.ToString();
    }
  }
}
