/*
 * Delegate for C# functions taking an ILuaState and returning an int, a byte-reader contract,
 * closure kinds and dump results.
 */
namespace UniLua
{
    // Call back function
    public delegate int CSharpFunctionDelegate( ILuaState state );

    public interface ILoadInfo
    {
        int ReadByte();
        int PeekByte();
    }

    public enum ClosureType
    {
        LUA,
        CSHARP
    }

    public enum DumpStatus
    {
        OK,
        ERROR,
    }
}
