/*
 * Arguments for a reel's spin, stop and symbol events; only the symbol event carries data, the
 * added or removed symbol.
 */
using System;
using Genesis.Presentation.Symbols;

namespace Genesis.Presentation.Reels.Events
{
    public class ReelSpinEvent : EventArgs
    {
        public ReelSpinEvent () {}
    }

    public class ReelStopEvent : EventArgs
    {
        public ReelStopEvent() { }
    }

    public class ReelSymbolEvent : EventArgs
    {
        public Symbol symbol;
        public ReelSymbolEvent( Symbol sym ) { symbol = sym; }
    }
}
