using System;

namespace UniLua
{
    using Instruction = UInt32;

    // ExpKind for Expression Description
    public enum ExpKind
    {
        /// <summary>
        /// VJMP through VVARARG keep an instruction pc in info. VK, VNONRELOC, VLOCAL and VUPVAL
        /// keep a constant index, register or upvalue index instead.
        /// </summary>
        VVOID,     // no value
        VNIL,
        VTRUE,
        VFALSE,
        VK,            // info = index of constant in `k'
        VKNUM,         // nval = numerical value
        VNONRELOC,     // info = result register
        VLOCAL,        // info = local register
        VUPVAL,        // info = index of upvalue in 'upvalues'
        VINDEXED ,      // t = table register/upvalue; idx = index R/K
        VJMP,              // info = instruction pc
        VRELOCABLE,         // info = instruction pc 
        VCALL,             // info = instruction pc
        VVARARG,      // info = instruction pc
    }

    // Binary Operators
    public enum BinOpr
    {
        ADD,
        SUB,
        MUL,
        DIV,
        MOD,
        POW,
        CONCAT,
        EQ,
        LT,
        LE,
        NE,
        GT,
        GE,
        AND,
        OR,
        /// <summary>
        /// NOBINOPR marks the absence of a binary operator and stays after every real operator.
        /// </summary>
        NOBINOPR
    }
}
