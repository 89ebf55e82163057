/**
 * Thrift message of the game protocol (sync TBinaryProtocol struct).
 * Field ids are this project's own; the stand-in server uses this class, so both sides agree.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Thrift.Protocol;

namespace EVDALIX.ELTATEC.SlotMachineC0
{
  /// <summary>
  /// One spin: reel table, stops, the symbols shown and what they paid.
  /// </summary>
  [Serializable]
  public partial class SlotMachineC0_Spin : TBase
  {
    /// <summary>
    /// Backing fields for the seven wire fields. Each public setter also raises the matching
    /// __isset flag, and Write uses that flag to decide whether a field is sent. Assigning one of
    /// these fields directly therefore leaves its flag false, and Write will not emit it.
    /// </summary>
    private int _reelTableIndex;
    private List<int> _reelIndices;
    private List<int> _reelSymbols;
    private long _lineReward;
    private long _collectionReward;
    /// <summary>
    /// Holds one bool per element, sent as Thrift field 6 with element type Bool, unlike the int
    /// lists in fields 2 and 3.
    /// </summary>
    private List<bool> _symbolsCollected;
    private int _lineRule;

    public int ReelTableIndex
    {
      get
      {
        return _reelTableIndex;
      }
      // Any assignment marks the field as set, even the default. For example, ReelTableIndex = 0
      // still makes Write emit field 1 with the value 0, while never assigning it leaves field 1
      // off the wire.
      set
      {
        __isset.reelTableIndex = true;
        this._reelTableIndex = value;
      }
    }

    public List<int> ReelIndices
    {
      get
      {
        return _reelIndices;
      }
      set
      {
        __isset.reelIndices = true;
        this._reelIndices = value;
      }
    }

    public List<int> ReelSymbols
    {
      get
      {
        return _reelSymbols;
      }
      set
      {
        __isset.reelSymbols = true;
        this._reelSymbols = value;
      }
    }

    public long LineReward
    {
      get
      {
        return _lineReward;
      }
      set
      {
        __isset.lineReward = true;
        this._lineReward = value;
      }
    }

    public long CollectionReward
    {
      get
      {
        return _collectionReward;
      }
      set
      {
        __isset.collectionReward = true;
        this._collectionReward = value;
      }
    }

    public List<bool> SymbolsCollected
    {
      get
      {
        return _symbolsCollected;
      }
      set
      {
        __isset.symbolsCollected = true;
        this._symbolsCollected = value;
      }
    }

    public int LineRule
    {
      get
      {
        return _lineRule;
      }
      set
      {
        __isset.lineRule = true;
        this._lineRule = value;
      }
    }


    /// <summary>
    /// Presence flags, one per wire field. A new instance starts with all of them false, so writing
    /// it untouched produces only the struct begin, the stop marker and the struct end.
    /// </summary>
    public Isset __isset;
    [Serializable]
    public struct Isset
    {
      public bool reelTableIndex;
      public bool reelIndices;
      public bool reelSymbols;
      public bool lineReward;
      public bool collectionReward;
      public bool symbolsCollected;
      public bool lineRule;
    }

    /// <summary>
    /// Leaves every list null and every flag false; Read or the property setters fill the object in
    /// afterwards.
    /// </summary>
    public SlotMachineC0_Spin()
    {
    }

    /// <summary>
    /// Reads fields until the stop marker and dispatches on the field id. A field whose wire type
    /// does not match what that id expects is skipped rather than failing. Values are assigned
    /// through the properties, so every field that was present gets its flag raised, and a later
    /// Write re-emits exactly those fields.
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
            // Field 1 is accepted only as I32; any other type under id 1 is consumed with Skip, so
            // the stream stays aligned and ReelTableIndex keeps its previous value.
            if (field.Type == TType.I32)
            {
              ReelTableIndex = iprot.ReadI32();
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
                // A fresh list replaces any earlier one, so if id 2 appears twice only the last
                // occurrence survives. The element count comes from the list header. A zero count
                // still leaves a non-null empty list with its flag set.
                ReelIndices = new List<int>();
                TList _list1 = iprot.ReadListBegin();
                for (int _i1 = 0; _i1 < _list1.Count; ++_i1)
                {
                  int _elem1;
                  _elem1 = iprot.ReadI32();
                  ReelIndices.Add(_elem1);
                }
                iprot.ReadListEnd();
              }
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
                ReelSymbols = new List<int>();
                TList _list2 = iprot.ReadListBegin();
                for (int _i2 = 0; _i2 < _list2.Count; ++_i2)
                {
                  int _elem2;
                  _elem2 = iprot.ReadI32();
                  ReelSymbols.Add(_elem2);
                }
                iprot.ReadListEnd();
              }
            }
            else
            {
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 4:
            if (field.Type == TType.I64)
            {
              LineReward = iprot.ReadI64();
            }
            else
            {
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 5:
            if (field.Type == TType.I64)
            {
              CollectionReward = iprot.ReadI64();
            }
            else
            {
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 6:
            if (field.Type == TType.List)
            {
              {
                // Same pattern as the int lists, but each element is read with ReadBool, in wire
                // order.
                SymbolsCollected = new List<bool>();
                TList _list3 = iprot.ReadListBegin();
                for (int _i3 = 0; _i3 < _list3.Count; ++_i3)
                {
                  bool _elem3;
                  _elem3 = iprot.ReadBool();
                  SymbolsCollected.Add(_elem3);
                }
                iprot.ReadListEnd();
              }
            }
            else
            {
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 7:
            if (field.Type == TType.I32)
            {
              LineRule = iprot.ReadI32();
            }
            else
            {
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          // Ids other than 1 to 7 are skipped whole, so a sender with extra fields can still be
          // read.
          default:
            TProtocolUtil.Skip(iprot, field.Type);
            break;
        }
        // Called after every field, including skipped ones, to keep the begin/end pairing the
        // protocol expects.
        iprot.ReadFieldEnd();
      }
      iprot.ReadStructEnd();
    }

    /// <summary>
    /// Writes fields in id order 1 to 7. Scalar fields are gated only by their flag. List fields
    /// also need a non-null list, so a list property set to null is omitted even though its flag is
    /// true.
    /// </summary>
    public void Write(TProtocol oprot)
    {
      TStruct struc = new TStruct("SlotMachineC0_Spin");
      oprot.WriteStructBegin(struc);
      // One TField is reused: each block overwrites its Name, Type and ID before WriteFieldBegin.
      TField field = new TField();
      if (__isset.reelTableIndex)
      {
        field.Name = "ReelTableIndex";
        field.Type = TType.I32;
        field.ID = 1;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32(ReelTableIndex);
        oprot.WriteFieldEnd();
      }
      if (ReelIndices != null && __isset.reelIndices)
      {
        field.Name = "ReelIndices";
        field.Type = TType.List;
        field.ID = 2;
        oprot.WriteFieldBegin(field);
        {
          // The list header carries the element type and the Count taken now, so the list must not
          // change while its elements are written.
          oprot.WriteListBegin(new TList(TType.I32, ReelIndices.Count));
          foreach (int _iter4 in ReelIndices)
          {
            oprot.WriteI32(_iter4);
          }
          oprot.WriteListEnd();
        }
        oprot.WriteFieldEnd();
      }
      if (ReelSymbols != null && __isset.reelSymbols)
      {
        field.Name = "ReelSymbols";
        field.Type = TType.List;
        field.ID = 3;
        oprot.WriteFieldBegin(field);
        {
          oprot.WriteListBegin(new TList(TType.I32, ReelSymbols.Count));
          foreach (int _iter5 in ReelSymbols)
          {
            oprot.WriteI32(_iter5);
          }
          oprot.WriteListEnd();
        }
        oprot.WriteFieldEnd();
      }
      if (__isset.lineReward)
      {
        field.Name = "LineReward";
        field.Type = TType.I64;
        field.ID = 4;
        oprot.WriteFieldBegin(field);
        oprot.WriteI64(LineReward);
        oprot.WriteFieldEnd();
      }
      if (__isset.collectionReward)
      {
        field.Name = "CollectionReward";
        field.Type = TType.I64;
        field.ID = 5;
        oprot.WriteFieldBegin(field);
        oprot.WriteI64(CollectionReward);
        oprot.WriteFieldEnd();
      }
      if (SymbolsCollected != null && __isset.symbolsCollected)
      {
        field.Name = "SymbolsCollected";
        field.Type = TType.List;
        field.ID = 6;
        oprot.WriteFieldBegin(field);
        {
          oprot.WriteListBegin(new TList(TType.Bool, SymbolsCollected.Count));
          foreach (bool _iter6 in SymbolsCollected)
          {
            oprot.WriteBool(_iter6);
          }
          oprot.WriteListEnd();
        }
        oprot.WriteFieldEnd();
      }
      if (__isset.lineRule)
      {
        field.Name = "LineRule";
        field.Type = TType.I32;
        field.ID = 7;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32(LineRule);
        oprot.WriteFieldEnd();
      }
      // The stop marker is what ends the field loop in Read on the receiving side.
      oprot.WriteFieldStop();
      oprot.WriteStructEnd();
    }

    /// <summary>
    /// Prints every field whether or not it is set, so unset scalars show as 0. Lists print through
    /// List&lt;T&gt;.ToString, which gives the type name rather than the elements.
    /// </summary>
    public override string ToString()
    {
      StringBuilder __sb = new StringBuilder("SlotMachineC0_Spin(");
      __sb.Append("ReelTableIndex: ");
      __sb.Append(ReelTableIndex);
      __sb.Append(",ReelIndices: ");
      __sb.Append(ReelIndices == null ? "<null>" : ReelIndices.ToString());
      __sb.Append(",ReelSymbols: ");
      __sb.Append(ReelSymbols == null ? "<null>" : ReelSymbols.ToString());
      __sb.Append(",LineReward: ");
      __sb.Append(LineReward);
      __sb.Append(",CollectionReward: ");
      __sb.Append(CollectionReward);
      __sb.Append(",SymbolsCollected: ");
      __sb.Append(SymbolsCollected == null ? "<null>" : SymbolsCollected.ToString());
      __sb.Append(",LineRule: ");
      __sb.Append(LineRule);
      __sb.Append(")");
      return __sb.ToString();
    }
  }
}
