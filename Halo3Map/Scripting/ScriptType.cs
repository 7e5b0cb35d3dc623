/*
 * Enumerates script kinds as 16-bit values numbered from zero in order.
 */
namespace Halo3Map.Scripting
{
    public enum ScriptType : short
    {
        Startup,
        Dormant,
        Continuous,
        Static,
        Stub,  
        Command_Script,
    }
}
