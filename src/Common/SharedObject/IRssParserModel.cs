/*
 * Lets a parsed RSS model report whether it is validated.
 */
namespace Common.SharedObject
{
    public interface IRssParserModel
    {
        bool IsValidated();
    }
}
