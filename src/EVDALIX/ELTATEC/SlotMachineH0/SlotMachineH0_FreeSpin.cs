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
  /// One free spin and the free spins it adds.
  /// </summary>
  [Serializable]
  public partial class SlotMachineH0_FreeSpin : TBase
  {
    /// <summary>
    /// Thrift field 1, a nested struct holding this spin's matrix and line win. It stays null until
    /// it is set or read.
    /// </summary>
    private SlotMachineH0_MatrixLineWin _matrixLineWin;
    /// <summary>
    /// Thrift field 2 (I32). It reads 0 both when 0 was sent and when the field was absent.
    /// </summary>
    private int _additionalNumber;

    public SlotMachineH0_MatrixLineWin MatrixLineWin
    {
      get
      {
        return _matrixLineWin;
      }
      set
      {
        // The flag is raised even for null. Write also checks for null, so assigning null still
        // sends nothing for field 1.
        __isset.matrixLineWin = true;
        this._matrixLineWin = value;
      }
    }

    public int AdditionalNumber
    {
      get
      {
        return _additionalNumber;
      }
      set
      {
        __isset.additionalNumber = true;
        this._additionalNumber = value;
      }
    }


    /// <summary>
    /// These presence flags gate Write. Only the setters raise them, and nothing here lowers them
    /// again.
    /// </summary>
    public Isset __isset;
    [Serializable]
    public struct Isset
    {
      public bool matrixLineWin;
      public bool additionalNumber;
    }

    public SlotMachineH0_FreeSpin()
    {
    }

    /// <summary>
    /// Read does not clear fields first. Reusing an instance therefore keeps values from an earlier
    /// message that the new one lacks.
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
              // A new nested object is made for each occurrence, and its Read consumes input up to
              // its own Stop marker. The stream is left at this struct's next field.
              MatrixLineWin = new SlotMachineH0_MatrixLineWin();
              MatrixLineWin.Read(iprot);
            }
            else
            {
              // On a wire-type mismatch the value is skipped and MatrixLineWin keeps whatever it
              // held.
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 2:
            if (field.Type == TType.I32)
            {
              AdditionalNumber = iprot.ReadI32();
            }
            else
            {
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          default:
            // Unknown ids are skipped whole instead of raising an error.
            TProtocolUtil.Skip(iprot, field.Type);
            break;
        }
        iprot.ReadFieldEnd();
      }
      iprot.ReadStructEnd();
    }

    public void Write(TProtocol oprot)
    {
      TStruct struc = new TStruct("SlotMachineH0_FreeSpin");
      oprot.WriteStructBegin(struc);
      TField field = new TField();
      // Both the null check and the flag must pass. Otherwise field 1 is left out, and a reader of
      // this struct sees MatrixLineWin as null.
      if (MatrixLineWin != null && __isset.matrixLineWin)
      {
        field.Name = "MatrixLineWin";
        field.Type = TType.Struct;
        field.ID = 1;
        oprot.WriteFieldBegin(field);
        // The nested Write emits its own struct begin, fields and Stop marker, which the nested
        // Read in this struct's Read expects.
        MatrixLineWin.Write(oprot);
        oprot.WriteFieldEnd();
      }
      if (__isset.additionalNumber)
      {
        field.Name = "AdditionalNumber";
        field.Type = TType.I32;
        field.ID = 2;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32(AdditionalNumber);
        oprot.WriteFieldEnd();
      }
      oprot.WriteFieldStop();
      oprot.WriteStructEnd();
    }

    public override string ToString()
    {
      StringBuilder __sb = new StringBuilder("SlotMachineH0_FreeSpin(");
      __sb.Append("MatrixLineWin: ");
      // A null matrix prints as <null> instead of throwing.
      __sb.Append(MatrixLineWin == null ? "<null>" : MatrixLineWin.ToString());
      __sb.Append(",AdditionalNumber: ");
      __sb.Append(AdditionalNumber);
      __sb.Append(")");
      return __sb.ToString();
    }
  }
}
