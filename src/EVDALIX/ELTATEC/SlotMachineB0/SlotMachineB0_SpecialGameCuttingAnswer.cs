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
  /// Answer to the cutting report: what the cuts earned.
  /// </summary>
  [Serializable]
  public partial class SlotMachineB0_SpecialGameCuttingAnswer : TBase
  {
    /// <summary>
    /// These four fields are all value types, so none can be null. Only the __isset flags decide
    /// what Write emits.
    /// </summary>
    private int _errorCode;
    private int _state;
    /// <summary>
    /// PlayerMoney and RewardSpecialGameCutting are both 64-bit and carried as TType.I64 (fields 3
    /// and 4).
    /// </summary>
    private long _playerMoney;
    private long _rewardSpecialGameCutting;

    public int ErrorCode
    {
      get
      {
        return _errorCode;
      }
      set
      {
        // Raised on every assignment, including 0, so an explicit 0 is still sent.
        __isset.errorCode = true;
        this._errorCode = value;
      }
    }

    public int State
    {
      get
      {
        return _state;
      }
      set
      {
        __isset.state = true;
        this._state = value;
      }
    }

    public long PlayerMoney
    {
      get
      {
        return _playerMoney;
      }
      set
      {
        __isset.playerMoney = true;
        this._playerMoney = value;
      }
    }

    public long RewardSpecialGameCutting
    {
      get
      {
        return _rewardSpecialGameCutting;
      }
      set
      {
        __isset.rewardSpecialGameCutting = true;
        this._rewardSpecialGameCutting = value;
      }
    }


    /// <summary>
    /// A fresh instance has all four flags false, so Write would emit only the stop marker.
    /// </summary>
    public Isset __isset;
    [Serializable]
    public struct Isset
    {
      public bool errorCode;
      public bool state;
      public bool playerMoney;
      public bool rewardSpecialGameCutting;
    }

    public SlotMachineB0_SpecialGameCuttingAnswer()
    {
    }

    /// <summary>
    /// Reads fields by id until the stop marker. A type mismatch or an unknown id is skipped, and
    /// fields missing from the stream keep their current values and flags.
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
              ErrorCode = iprot.ReadI32();
            }
            else
            {
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 2:
            if (field.Type == TType.I32)
            {
              State = iprot.ReadI32();
            }
            else
            {
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 3:
            if (field.Type == TType.I64)
            {
              PlayerMoney = iprot.ReadI64();
            }
            else
            {
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 4:
            // Field 4 must arrive as I64; an I32 sent under id 4 is skipped, leaving
            // RewardSpecialGameCutting unchanged.
            if (field.Type == TType.I64)
            {
              RewardSpecialGameCutting = iprot.ReadI64();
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
    /// Emits the flagged fields in id order 1 to 4. No null checks are needed here because every
    /// field is a value type.
    /// </summary>
    public void Write(TProtocol oprot)
    {
      TStruct struc = new TStruct("SlotMachineB0_SpecialGameCuttingAnswer");
      oprot.WriteStructBegin(struc);
      TField field = new TField();
      if (__isset.errorCode)
      {
        field.Name = "ErrorCode";
        field.Type = TType.I32;
        field.ID = 1;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32(ErrorCode);
        oprot.WriteFieldEnd();
      }
      if (__isset.state)
      {
        field.Name = "State";
        field.Type = TType.I32;
        field.ID = 2;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32(State);
        oprot.WriteFieldEnd();
      }
      if (__isset.playerMoney)
      {
        field.Name = "PlayerMoney";
        field.Type = TType.I64;
        field.ID = 3;
        oprot.WriteFieldBegin(field);
        oprot.WriteI64(PlayerMoney);
        oprot.WriteFieldEnd();
      }
      if (__isset.rewardSpecialGameCutting)
      {
        field.Name = "RewardSpecialGameCutting";
        field.Type = TType.I64;
        field.ID = 4;
        oprot.WriteFieldBegin(field);
        oprot.WriteI64(RewardSpecialGameCutting);
        oprot.WriteFieldEnd();
      }
      // Terminates the field list so the reader's loop ends.
      oprot.WriteFieldStop();
      oprot.WriteStructEnd();
    }

    /// <summary>
    /// Shows all four values even when unflagged, so an unset field appears as 0.
    /// </summary>
    public override string ToString()
    {
      StringBuilder __sb = new StringBuilder("SlotMachineB0_SpecialGameCuttingAnswer(");
      __sb.Append("ErrorCode: ");
      __sb.Append(ErrorCode);
      __sb.Append(",State: ");
      __sb.Append(State);
      __sb.Append(",PlayerMoney: ");
      __sb.Append(PlayerMoney);
      __sb.Append(",RewardSpecialGameCutting: ");
      __sb.Append(RewardSpecialGameCutting);
      __sb.Append(")");
      return __sb.ToString();
    }
  }
}
