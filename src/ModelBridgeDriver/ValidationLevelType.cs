/*
 * Validation levels; the extended run request writes the chosen name as text.
 */
namespace ModelBridgeDriver
{
    public enum ValidationLevelType { NONE, BASIC, ADVANCED }
}
