/*
 * Defines combinable bit flags for formatting options; every nonzero member is a distinct power of
 * two, and None is zero.
 */
namespace rightSLE.Internal
{
    using System;
    using System.Runtime.CompilerServices;

    /// <summary>
    /// Values can be OR-combined and tested with bitwise AND.
    /// </summary>
    [Flags]
    internal enum TransformFunc
    {
        British = 8,
        Credit = 2,
        Date = 4,
        Debit = 0x20,
        Left = 1,
        None = 0,
        NonTemplate = 0x10,
        ParenLeft = 0x80,
        ParenRight = 0x100,
        Upper = 0x200,
        ZeroBlank = 0x40
    }
}
