/*
 * Event data giving the index and entry that were inserted.
 */
using System;

namespace CalbeNoConsole
{
    public class InsertEventArgs : EventArgs
    {
        public int Index;
        public ProgramEntry Entry;
    }
}
