/**
 * Thrift message of the game protocol (sync TBinaryProtocol struct).
 * Field ids are this project's own; the stand-in server uses this class, so both sides agree.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Thrift.Protocol;

namespace EVDALIX.ELTATEC.Test
{
  /// <summary>
  /// Test: fixes the next reel stops ("i,j,k,..").
  /// </summary>
  [Serializable]
  public partial class Msg_TestSetDeck : TBase
  {
    /// <summary>
    /// Backing store for Deck. It stays null until the setter or Read assigns it.
    /// </summary>
    private string _deck;

    public string Deck
    {
      get
      {
        return _deck;
      }
      set
      {
        // The flag is set before storing, even for a null value. Write still skips a null Deck, so
        // a set flag alone does not put the field on the wire.
        __isset.deck = true;
        this._deck = value;
      }
    }


    /// <summary>
    /// Records which optional fields were assigned. A new instance has every flag false, so Write
    /// emits an empty struct with only the stop marker.
    /// </summary>
    public Isset __isset;
    [Serializable]
    public struct Isset
    {
      public bool deck;
    }

    public Msg_TestSetDeck()
    {
    }

    /// <summary>
    /// Reads fields until the Stop marker. Field 1 with string type goes through the Deck setter,
    /// so its isset flag is raised. A wrong type or unknown id is skipped, so extra fields from a
    /// peer don't break parsing. If field 1 repeats, the last value wins.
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
            if (field.Type == TType.String)
            {
              Deck = iprot.ReadString();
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
    /// Emits field 1 only when Deck is both set and non-null. It always ends with the stop marker
    /// that Read's loop waits for.
    /// </summary>
    public void Write(TProtocol oprot)
    {
      TStruct struc = new TStruct("Msg_TestSetDeck");
      oprot.WriteStructBegin(struc);
      TField field = new TField();
      if (Deck != null && __isset.deck)
      {
        field.Name = "Deck";
        field.Type = TType.String;
        field.ID = 1;
        oprot.WriteFieldBegin(field);
        oprot.WriteString(Deck);
        oprot.WriteFieldEnd();
      }
      oprot.WriteFieldStop();
      oprot.WriteStructEnd();
    }

    /// <summary>
    /// Prints Deck whatever its isset flag. A null Deck appends nothing, giving
    /// "Msg_TestSetDeck(Deck: )".
    /// </summary>
    public override string ToString()
    {
      StringBuilder __sb = new StringBuilder("Msg_TestSetDeck(");
      __sb.Append("Deck: ");
      __sb.Append(Deck);
      __sb.Append(")");
      return __sb.ToString();
    }
  }
}
