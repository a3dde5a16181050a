/*
 * Bit flags with one power of two per member, so they combine with | into one transform set; None
 * is zero and means no bit set.
 */
using System;
using System.Windows.Forms;

using solvoVia;
using solvoVia.Properties;

namespace rightSLE.Internal
{
    /// <summary>
    /// Description for PICT
    /// </summary>
    [Flags]
    internal enum TransformFunc
    {
        None,
        Left = 0x0001,
        Credit = 0x0002,
        Date = 0x0004,
        British = 0x0008,
        NonTemplate = 0x0010,
        Debit = 0x0020,
        ZeroBlank = 0X0040,
        ParenLeft = 0X0080,
        ParenRight = 0X0100,
        Upper = 0X0200
    }

}
