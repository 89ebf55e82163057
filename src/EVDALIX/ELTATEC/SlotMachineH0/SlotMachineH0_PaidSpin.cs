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
  /// The paid spin and its multiplier (index 0 pays x1).
  /// </summary>
  [Serializable]
  public partial class SlotMachineH0_PaidSpin : TBase
  {
    /// <summary>
    /// Thrift field 1, the nested matrix and line-win struct of the paid spin. It stays null until
    /// it is set or read.
    /// </summary>
    private SlotMachineH0_MatrixLineWin _matrixLineWin;
    /// <summary>
    /// Thrift field 2 (I32). An absent field reads back as 0, the same as a sent 0, unless __isset
    /// is checked.
    /// </summary>
    private int _multiplierIndex;

    public SlotMachineH0_MatrixLineWin MatrixLineWin
    {
      get
      {
        return _matrixLineWin;
      }
      set
      {
        // The flag is raised even for null. Write also checks for null, so assigning null omits
        // field 1.
        __isset.matrixLineWin = true;
        this._matrixLineWin = value;
      }
    }

    public int MultiplierIndex
    {
      get
      {
        return _multiplierIndex;
      }
      set
      {
        __isset.multiplierIndex = true;
        this._multiplierIndex = value;
      }
    }


    /// <summary>
    /// The presence flags decide which fields Write emits. Only the setters raise them.
    /// </summary>
    public Isset __isset;
    [Serializable]
    public struct Isset
    {
      public bool matrixLineWin;
      public bool multiplierIndex;
    }

    public SlotMachineH0_PaidSpin()
    {
    }

    /// <summary>
    /// Read does not reset the fields first. Reusing an instance keeps values from an earlier
    /// message that the current one lacks.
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
              // A new nested object is made on each occurrence, and its Read consumes input
              // through its own Stop marker.
              MatrixLineWin = new SlotMachineH0_MatrixLineWin();
              MatrixLineWin.Read(iprot);
            }
            else
            {
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 2:
            if (field.Type == TType.I32)
            {
              // A field 2 sent with a type other than I32 is skipped in the else branch, so
              // MultiplierIndex keeps its old value.
              MultiplierIndex = iprot.ReadI32();
            }
            else
            {
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          default:
            // Unknown ids are skipped whole instead of failing.
            TProtocolUtil.Skip(iprot, field.Type);
            break;
        }
        iprot.ReadFieldEnd();
      }
      iprot.ReadStructEnd();
    }

    public void Write(TProtocol oprot)
    {
      TStruct struc = new TStruct("SlotMachineH0_PaidSpin");
      oprot.WriteStructBegin(struc);
      TField field = new TField();
      // Both the null check and the flag must pass for field 1 to be written.
      if (MatrixLineWin != null && __isset.matrixLineWin)
      {
        field.Name = "MatrixLineWin";
        field.Type = TType.Struct;
        field.ID = 1;
        oprot.WriteFieldBegin(field);
        MatrixLineWin.Write(oprot);
        oprot.WriteFieldEnd();
      }
      // The multiplier index is sent only when flagged, so an unset index reads back as 0 on the
      // other side.
      if (__isset.multiplierIndex)
      {
        field.Name = "MultiplierIndex";
        field.Type = TType.I32;
        field.ID = 2;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32(MultiplierIndex);
        oprot.WriteFieldEnd();
      }
      oprot.WriteFieldStop();
      oprot.WriteStructEnd();
    }

    public override string ToString()
    {
      StringBuilder __sb = new StringBuilder("SlotMachineH0_PaidSpin(");
      __sb.Append("MatrixLineWin: ");
      // A null nested struct prints as <null> instead of throwing.
      __sb.Append(MatrixLineWin == null ? "<null>" : MatrixLineWin.ToString());
      __sb.Append(",MultiplierIndex: ");
      __sb.Append(MultiplierIndex);
      __sb.Append(")");
      return __sb.ToString();
    }
  }
}
