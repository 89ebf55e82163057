/**
 * Thrift message of the game protocol (sync TBinaryProtocol struct).
 * Field ids are this project's own; the stand-in server uses this class, so both sides agree.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Thrift.Protocol;

namespace EVDALIX.ELTATEC.SlotMachineE0
{
  /// <summary>
  /// The random-fire spins.
  /// </summary>
  [Serializable]
  public partial class SlotMachineE0_RandomFire : TBase
  {
    /// <summary>
    /// Each element is a full matrix-and-line-wins struct, written and read in list order.
    /// </summary>
    private List<SlotMachineE0_MatrixLineWin> _matrixLineWins;

    public List<SlotMachineE0_MatrixLineWin> MatrixLineWins
    {
      get
      {
        return _matrixLineWins;
      }
      set
      {
        __isset.matrixLineWins = true;
        this._matrixLineWins = value;
      }
    }


    /// <summary>
    /// The single flag is set by the setter. Write needs it and a non-null list before it will emit
    /// field 1.
    /// </summary>
    public Isset __isset;
    [Serializable]
    public struct Isset
    {
      public bool matrixLineWins;
    }

    public SlotMachineE0_RandomFire()
    {
    }

    /// <summary>
    /// Reads until Stop and skips any field that is not id 1 with type List. If field 1 is absent,
    /// MatrixLineWins keeps its prior value, null on a fresh instance.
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
            if (field.Type == TType.List)
            {
              {
                // A new list replaces the old one, and each element is read by its own Read in
                // sequence. A header count of 0 yields an empty, non-null list, which differs from
                // the field being absent.
                MatrixLineWins = new List<SlotMachineE0_MatrixLineWin>();
                TList _list1 = iprot.ReadListBegin();
                for (int _i1 = 0; _i1 < _list1.Count; ++_i1)
                {
                  SlotMachineE0_MatrixLineWin _elem1;
                  _elem1 = new SlotMachineE0_MatrixLineWin();
                  _elem1.Read(iprot);
                  MatrixLineWins.Add(_elem1);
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

    /// <summary>
    /// Writes field 1 only when it is flagged and non-null, then the stop marker.
    /// </summary>
    public void Write(TProtocol oprot)
    {
      TStruct struc = new TStruct("SlotMachineE0_RandomFire");
      oprot.WriteStructBegin(struc);
      TField field = new TField();
      if (MatrixLineWins != null && __isset.matrixLineWins)
      {
        field.Name = "MatrixLineWins";
        field.Type = TType.List;
        field.ID = 1;
        oprot.WriteFieldBegin(field);
        {
          // The element type is Struct and the count is fixed here, so the list must not change
          // while its elements write themselves.
          oprot.WriteListBegin(new TList(TType.Struct, MatrixLineWins.Count));
          foreach (SlotMachineE0_MatrixLineWin _iter2 in MatrixLineWins)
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

    /// <summary>
    /// Shows only the List.ToString type name, not the contents of each spin.
    /// </summary>
    public override string ToString()
    {
      StringBuilder __sb = new StringBuilder("SlotMachineE0_RandomFire(");
      __sb.Append("MatrixLineWins: ");
      __sb.Append(MatrixLineWins == null ? "<null>" : MatrixLineWins.ToString());
      __sb.Append(")");
      return __sb.ToString();
    }
  }
}
