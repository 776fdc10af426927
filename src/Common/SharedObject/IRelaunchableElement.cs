/*
 * Lets an element answer ToRePushAsk with true or false.
 */
namespace Common.SharedObject
{
    public interface IRelaunchableElement
    {
        bool ToRePushAsk();
    }
}
