/*
 * Names four status values: SUCCESS, RUNNING, ERROR and INVALID.
 */
namespace ModelBridgeDriver
{
    public enum BrivovexStatus {SUCCESS, RUNNING, ERROR, INVALID}
}
