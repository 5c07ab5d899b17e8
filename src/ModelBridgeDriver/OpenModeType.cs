/*
 * Names four open modes: READ, WRITE, READWRITE and DEFAULT.
 */
namespace ModelBridgeDriver
{
    public enum OpenModeType { READ, WRITE, READWRITE, DEFAULT }
}
