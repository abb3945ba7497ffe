/*
 * Two example object kinds, with BaseClass as 0 and SubClass as 1.
 */
namespace DustinHorne.Json.Examples
{
    public enum JNObjectType
    {
        BaseClass = 0,
        SubClass = 1
    }
}
