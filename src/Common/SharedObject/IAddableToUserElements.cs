namespace Common.SharedObject
{
    /// <summary>
    /// Element that can be added to a user's liked elements.
    /// </summary>
    public interface IAddableToUserElements
    {
    }
}
