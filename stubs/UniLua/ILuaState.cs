// Stand-in for the UniLua library: the Lua state interface, which src/UniLua names only as the
// parameter of CSharpFunctionDelegate and never calls into.
namespace UniLua
{
    public interface ILuaState
    {
    }
}
