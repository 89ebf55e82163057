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
  /// Bonus game: starting multiple and number of waves, by bonus symbols - 1.
  /// </summary>
  [Serializable]
  public partial class SlotMachineB0_BonusGameSettings : TBase
  {
    /// <summary>
    /// Both lists hold 32-bit ints. The getters return the stored list itself, so a caller who adds
    /// to it changes what Write later sends.
    /// </summary>
    private List<int> _initialMultiple;
    private List<int> _numberOfWaves;

    public List<int> InitialMultiple
    {
      get
      {
        return _initialMultiple;
      }
      set
      {
        __isset.initialMultiple = true;
        this._initialMultiple = value;
      }
    }

    public List<int> NumberOfWaves
    {
      get
      {
        return _numberOfWaves;
      }
      set
      {
        __isset.numberOfWaves = true;
        this._numberOfWaves = value;
      }
    }


    public Isset __isset;
    [Serializable]
    public struct Isset
    {
      public bool initialMultiple;
      public bool numberOfWaves;
    }

    /// <summary>
    /// Unlike the scalar messages, the constructor allocates two empty lists and flags them. A
    /// fresh instance therefore writes both fields as lists of Count 0 instead of omitting them,
    /// and any lookup by index has to allow for empty lists.
    /// </summary>
    public SlotMachineB0_BonusGameSettings()
    {
      this._initialMultiple = new List<int>();
      this.__isset.initialMultiple = true;
      this._numberOfWaves = new List<int>();
      this.__isset.numberOfWaves = true;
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
            // Only the field's type is checked as List. Then the header's Count decides how many
            // ReadI32 calls follow.
            if (field.Type == TType.List)
            {
              {
                // The property is replaced with a new list rather than appended to, so reading
                // into a reused instance does not mix old and new entries. A header with Count 3
                // gives three ReadI32 calls and a three-entry list.
                InitialMultiple = new List<int>();
                TList _list1 = iprot.ReadListBegin();
                for (int _i1 = 0; _i1 < _list1.Count; ++_i1)
                {
                  int _elem1;
                  _elem1 = iprot.ReadI32();
                  InitialMultiple.Add(_elem1);
                }
                // ReadListEnd must follow the last element, before ReadFieldEnd, so the nesting of
                // list and field calls stays balanced.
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
                // Filled the same way as InitialMultiple. The two lists are read independently, so
                // nothing here makes them the same length.
                NumberOfWaves = new List<int>();
                TList _list2 = iprot.ReadListBegin();
                for (int _i2 = 0; _i2 < _list2.Count; ++_i2)
                {
                  int _elem2;
                  _elem2 = iprot.ReadI32();
                  NumberOfWaves.Add(_elem2);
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
      TStruct struc = new TStruct("SlotMachineB0_BonusGameSettings");
      oprot.WriteStructBegin(struc);
      TField field = new TField();
      // Both checks are needed: assigning null through the setter still sets the flag, and the
      // null test then keeps the field off the wire instead of failing on Count.
      if (InitialMultiple != null && __isset.initialMultiple)
      {
        field.Name = "InitialMultiple";
        field.Type = TType.List;
        field.ID = 1;
        oprot.WriteFieldBegin(field);
        {
          // The list header carries the element type I32 and the count, which is what the reader
          // relies on to know how many ints follow.
          oprot.WriteListBegin(new TList(TType.I32, InitialMultiple.Count));
          foreach (int _iter3 in InitialMultiple)
          {
            oprot.WriteI32(_iter3);
          }
          oprot.WriteListEnd();
        }
        oprot.WriteFieldEnd();
      }
      if (NumberOfWaves != null && __isset.numberOfWaves)
      {
        field.Name = "NumberOfWaves";
        field.Type = TType.List;
        field.ID = 2;
        oprot.WriteFieldBegin(field);
        {
          oprot.WriteListBegin(new TList(TType.I32, NumberOfWaves.Count));
          foreach (int _iter4 in NumberOfWaves)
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

    public override string ToString()
    {
      StringBuilder __sb = new StringBuilder("SlotMachineB0_BonusGameSettings(");
      __sb.Append("InitialMultiple: ");
      // List<int>.ToString yields the type name rather than the elements, so this shows whether
      // each list is present but not what it contains.
      __sb.Append(InitialMultiple == null ? "<null>" : InitialMultiple.ToString());
      __sb.Append(",NumberOfWaves: ");
      __sb.Append(NumberOfWaves == null ? "<null>" : NumberOfWaves.ToString());
      __sb.Append(")");
      return __sb.ToString();
    }
  }
}
