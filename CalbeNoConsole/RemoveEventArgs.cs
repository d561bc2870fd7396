/*
 * Event data giving the index an entry was removed from.
 */
using System;

namespace CalbeNoConsole
{
    public class RemoveEventArgs : EventArgs
    {
        public int Index;
    }
}
